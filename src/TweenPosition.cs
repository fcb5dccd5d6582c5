/*
 * Moves its object from from to to along a factor that PlayForward raises and PlayReverse lowers
 * each frame; reaching either end clamps, disables the component and fires onFinished.
 */
using UnityEngine;

/// <summary>
/// While enabled, moves localPosition between from and to in scaled time; on arrival it disables
/// itself and invokes onFinished.
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    public CustomEvents onFinished = new CustomEvents();

    float factor;
    bool forward = true;

    void Update()
    {
        // With duration 0.5 and 0.02 s frames the factor moves 0.04 a frame, arriving after 25
        // frames.
        factor += (forward ? 1 : -1) * Time.deltaTime / duration;
        bool arrived = forward ? factor >= 1 : factor <= 0;
        if (arrived)
        {
            factor = forward ? 1 : 0;
        }
        transform.localPosition = from + (to - from) * factor;
        if (arrived)
        {
            enabled = false;
            onFinished.Invoke();
        }
    }

    /// <summary>
    /// factor is kept, so playing forward again after arriving finishes on the next Update without
    /// moving.
    /// </summary>
    public void PlayForward()
    {
        forward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        forward = false;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = 0;
        transform.localPosition = from;
    }

    public void ResetAndPlay()
    {
        ResetToBeginning();
        PlayForward();
    }
}
