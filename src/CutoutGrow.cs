/*
 * Scales the object toward m_IdealScale or zero over about m_ScaleDuration seconds, restarting the
 * blend each time SetCutout changes the target.
 */
using UnityEngine;

public class CutoutGrow : MonoBehaviour
{
    [SerializeField]
    private float m_IdealScale = 1;

    [SerializeField]
    private float m_ScaleDuration = 1;

    private float m_LerpTime = 0;

    private bool m_Grow;

    // Update is called once per frame
    void Update()
    {
        // The lerp factor reaches 1 at m_ScaleDuration, after which the scale sits on the target.
        transform.localScale = Vector3.Lerp(transform.localScale, m_Grow ? Vector3.one * m_IdealScale : Vector3.zero, m_LerpTime / m_ScaleDuration);
        m_LerpTime += Time.deltaTime;
    }

    public void SetCutout(bool _visible)
    {
        // Repeat calls with the same value leave the running blend untouched.
        if (m_Grow != _visible)
        {
            m_Grow = _visible;
            m_LerpTime = 0;
        }
    }
}
