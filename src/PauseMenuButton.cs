using UnityEngine;

/// <summary>
/// Prefixes "&gt;" to a TextMesh while the cursor is over it and restores the stored text and
/// colour when it leaves.
/// </summary>
public class PauseMenuButton : MonoBehaviour
{
    TextMesh buttonText;
    string origText;
    Color origColor;
    bool isMouseOver = false;

    void Awake()
    {
        buttonText = GetComponent<TextMesh>();

        origText = buttonText.text;
        origColor = buttonText.color;
    }

    void TextHighlight()
    {
        buttonText.text = ">" + origText;
    }

    public void ResetText()
    {
        buttonText.text = origText;
        buttonText.color = origColor;

        isMouseOver = false;
    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        LayerMask mask = LayerMask.GetMask("PauseMenu");
        // Any PauseMenu hit that is another button leaves this one highlighted; it resets only
        // when the ray hits nothing on the layer.
        if (Physics.Raycast(ray, out hit, 999f, mask))
        {
            if (hit.transform == this.transform && isMouseOver == false)
            {
                //call highlight text
                TextHighlight();
                isMouseOver = true;
            }

        }
        else
        {
            if (isMouseOver == true)
            {
                ResetText();
                //call reset text
            }
        }
    }
}
