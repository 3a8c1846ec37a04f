/*
 * Highlights a pause-menu text button by putting > in front of its text while the mouse ray on the
 * PauseMenu layer rests on it. The original text and color come back when the ray moves to another
 * button or off the layer. The text and color are captured in Awake, so text set later is
 * overwritten on reset.
 */
using UnityEngine;

public class PauseMenuButton : MonoBehaviour
{
    TextMesh buttonText;
    string origText;
    Color origColor;
    /// <summary>
    /// Tracks whether the highlight is on, so the prefix is added only once and not stacked frame
    /// after frame.
    /// </summary>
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

    /// <summary>
    /// Public so other scripts can clear the highlight. It also restores the color, although
    /// nothing in this class changes it.
    /// </summary>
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
        // A highlighted button resets when the ray hits another button or nothing on the layer.
        if (Physics.Raycast(ray, out hit, 999f, mask))
        {
            // Highlighting happens only on the frame the ray first reaches this button. The else
            // branch clears it when a different button on the same layer is hit.
            if (hit.transform == this.transform && isMouseOver == false)
            {
                //call highlight text
                TextHighlight();
                isMouseOver = true;
            }
            else if (hit.transform != this.transform && isMouseOver == true)
            {
                ResetText();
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
