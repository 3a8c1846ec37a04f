using UnityEngine;

/// <summary>
/// Easing curves between a start and an end value.
/// </summary>
public static class Easing
{
    /// <summary>
    /// Sine ease in and out: value 0 gives start, 0.5 the midpoint and 1 gives end.
    /// </summary>
    public static float EaseInOutSine(float start, float end, float value)
    {
        end -= start;
        return -end * 0.5f * (Mathf.Cos(Mathf.PI * value) - 1) + start;
    }
}
