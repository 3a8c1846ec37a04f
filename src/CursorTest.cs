/*
 * Moves this object in its local x and y by mouse movement times moveMult, keeping it within minX
 * to maxX and minY to maxY.
 */
using UnityEngine;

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
        // A step that would reach or pass minX lands exactly on minX. The upper bound is clamped
        // separately after the move.
        if(pos.x +(mouseX * moveMult) > minX)
        {
            pos.x += (mouseX * moveMult);
        }
        else
        {
            pos.x = minX;
        }
        if (pos.x > maxX)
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
        if (pos.y > maxY)
        {
            pos.y = maxY;
        }
        transform.localPosition = pos;
    }
}
