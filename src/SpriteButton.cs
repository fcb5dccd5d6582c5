using UnityEngine;

/// <summary>
/// A tappable sprite: a tap invokes onClick while the button is enabled.
/// </summary>
public class SpriteButton : MonoBehaviour
{
    public CustomEvents onClick = new CustomEvents();

    void OnMouseDown()
    {
        onClick.Invoke();
    }
}
