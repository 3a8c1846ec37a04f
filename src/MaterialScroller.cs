/*
 * Scrolls this renderer's main texture by adding scrollSpeedX and scrollSpeedY per second to its
 * offset. The material property gives this renderer its own material instance, so other renderers
 * sharing the material are unaffected.
 */
using UnityEngine;

public class MaterialScroller : MonoBehaviour
{
	public float scrollSpeedX;
	public float scrollSpeedY;

	float currentScrollX;
	float currentScrollY;

	Material mat;

    void Awake()
    {
        mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        currentScrollX += scrollSpeedX * Time.deltaTime;
        currentScrollY += scrollSpeedY * Time.deltaTime;
        mat.SetTextureOffset("_MainTex", new Vector2(currentScrollX, currentScrollY));

    }
}
