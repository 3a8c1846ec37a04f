using UnityEngine;

public class RandomPos : MonoBehaviour
{
    void Start()
    {
        // Integer overload, so x and z are whole numbers from -10 to 9.
        float x = Random.Range(-10, 10);
        float z = Random.Range(-10, 10);
        transform.position = new Vector3(x, 0, z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
