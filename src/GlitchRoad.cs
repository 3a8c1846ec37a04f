/*
 * Gives an object a one-time random offset, rotation and scale when it starts, drawing each axis
 * from its own min to max range.
 */
using UnityEngine;

public class GlitchRoad : MonoBehaviour
{
    
    public float xMoveMin;
    public float xMoveMax;
    public float yMoveMin;
    public float yMoveMax;
    public float zMoveMin;
    public float zMoveMax;

    public float xRotMin;
    public float xRotMax;
    public float yRotMin;
    public float yRotMax;
    public float zRotMin;
    public float zRotMax;

    public float xScaleMin;
    public float xScaleMax;
    public float yScaleMin;
    public float yScaleMax;
    public float zScaleMin;
    public float zScaleMax;
    // Start is called before the first frame update
    private void Start()
    {
        float xTranslate = Random.Range(xMoveMin, xMoveMax);
        float yTranslate = Random.Range(yMoveMin, yMoveMax);
        float zTranslate = Random.Range(zMoveMin, zMoveMax);
        // Translate without a space argument moves in local space, so the offset follows the
        // object's own rotation.
        transform.Translate(new Vector3(xTranslate, yTranslate, zTranslate));

        float xRotate = Random.Range(xRotMin, xRotMax);
        float yRotate = Random.Range(yRotMin, yRotMax);
        float zRotate = Random.Range(zRotMin, zRotMax);
        // The Euler angles are in degrees. They are applied about local axes, after the move.
        transform.Rotate(new Vector3(xRotate, yRotate, zRotate));

        float xScale= Random.Range(xScaleMin, xScaleMax);
        float yScale = Random.Range(yScaleMin, yScaleMax);
        float zScale = Random.Range(zScaleMin, zScaleMax);
        // This replaces the current local scale instead of multiplying it. With ranges of 1 to 2,
        // each axis gets a value between 1 and 2 whatever the scale was before.
        transform.localScale = new Vector3(xScale, yScale, zScale);
    }
}
