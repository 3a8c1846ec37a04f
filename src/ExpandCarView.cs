/*
 * Toggles a clickable car view between an enlarged, centred pose and its small starting pose. A
 * left click is raycast from the main camera against only the CarView layer. Each hit flips
 * isExpanding and hides or shows the CompletionPanel text. Every frame, scale and local position
 * move a fixed fraction lerpSpeed toward the target, e.g. lerpSpeed 0.1 takes scale 1 toward 2 as
 * 1.1, then 1.19.
 */
using UnityEngine;

public class ExpandCarView : MonoBehaviour
{
	public float lerpSpeed;
	bool isExpanding = false;

	public float maxScale;
	public float minScale;

	/// <summary>
	/// Original local x, used again as the collapsed position.
	/// </summary>
	float startX;

	void Awake(){
		startX = transform.localPosition.x;
	}
	void OnMouseDown()
	{
		print ("car view clicked");
	}

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0)){
        	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        	RaycastHit hit;
        	LayerMask rayLm = LayerMask.GetMask("CarView");

        	if(Physics.Raycast(ray, out hit, 999f, rayLm)){
        		isExpanding = !isExpanding;
	        	print ("car view clicked");

	        	if(isExpanding){
	        		GameObject.Find("CompletionPanel").GetComponent<CompletionPanel>().ToggleText(false);
	        	}else{
	        		GameObject.Find("CompletionPanel").GetComponent<CompletionPanel>().ToggleText(true);
	        	}
        	}
        	
        }

        if(isExpanding){
        	Vector3 expandScale = new Vector3(maxScale, maxScale, maxScale);
        	transform.localScale = Vector3.Lerp(transform.localScale, expandScale, lerpSpeed);

        	Vector3 expandPos = transform.localPosition;
        	expandPos.x = 0;
        	expandPos.y = 1.0f;
        	transform.localPosition = Vector3.Lerp(transform.localPosition, expandPos, lerpSpeed);
        }else{
        	Vector3 expandScale = new Vector3(minScale, minScale, minScale);
        	transform.localScale = Vector3.Lerp(transform.localScale, expandScale, lerpSpeed);

        	Vector3 expandPos = transform.localPosition;
        	expandPos.x = startX;
        	expandPos.y = -0.279f;
        	transform.localPosition = Vector3.Lerp(transform.localPosition, expandPos, lerpSpeed);
        }
    }
}
