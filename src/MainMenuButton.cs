/*
 * Menu text hover effect: on mouse over, the stored original text gets a > prefix, or a
 * coming-soon button turns grey and reads >Coming Soon. Leaving the button, or calling ResetText,
 * restores the text and colour.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour
{
	TextMesh buttonText;
	string origText;
	Color origColor;
	public bool isComingSoon;

    void Awake()
    {
        buttonText = GetComponent<TextMesh>();
        origText = buttonText.text;
        origColor = buttonText.color;
    }

    void OnMouseOver(){
    	buttonText.text = ">" + origText;
    	if(isComingSoon){
    		buttonText.text = ">Coming Soon";
    		buttonText.color = Color.grey;
    	}
    }

    void OnMouseExit(){
    	ResetText();
    }

    public void ResetText(){
    	buttonText.text = origText;
    	buttonText.color = origColor;
    }
    

}
