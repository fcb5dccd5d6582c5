using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, cycles the object's Image through the frames.
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] frames;
    public float framesPerSecond = 10f;

    float time;

    void Update()
    {
        time += Time.deltaTime;
        GetComponent<Image>().sprite = frames[(int)(time * framesPerSecond) % frames.Length];
    }
}
