/*
 * Base of every menu: pressing Escape in any frame calls OnBackBtnPress, which by default pops the
 * top state off MenuManager's stack.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
    /// <summary>Which menu this is.</summary>
    public GameManager.GameState state;

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackBtnPress();
        }
    }

    public virtual void OnBackBtnPress()
    {
        Singleton<MenuManager>.Instance.PopMenu();
    }
}
