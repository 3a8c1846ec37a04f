using UnityEngine;

/// <summary>
/// Moves this object by mouse movement, held between the min and max bounds.
/// </summary>
public class CursorTest : MonoBehaviour
{
    public float moveMult;

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    private void Update()
    {
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");
        Vector3 pos = transform.localPosition;
        // Both bound checks can add the same movement, so a move inside the bounds is applied
        // twice.
        if(pos.x +(mouseX * moveMult) > minX)
        {
            pos.x += (mouseX * moveMult);
        }
        else
        {
            pos.x = minX;
        }
        if (pos.x + (mouseX * moveMult) < maxX)
        {
            pos.x += (mouseX * moveMult);
        }
        else
        {
            pos.x = maxX;
        }
        if (pos.y + (mouseY * moveMult) > minY)
        {
            pos.y += (mouseY * moveMult);
        }
        else
        {
            pos.y = minY;
        }
        if (pos.y + (mouseY * moveMult) < maxY)
        {
            pos.y += (mouseY * moveMult);
        }
        else
        {
            pos.y = maxY;
        }
        transform.localPosition = pos;
    }
}
