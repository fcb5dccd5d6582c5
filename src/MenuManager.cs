using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a stack of menu states; the menu on top is shown as a fresh instance of its prefab.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    // One inactive prefab per state.
    public BaseMenu[] menus;
    public GameManager.GameState firstState;

    Stack<GameManager.GameState> states = new Stack<GameManager.GameState>();
    BaseMenu shown;

    void Start()
    {
        PushMenu(firstState);
    }

    public void PushMenu(GameManager.GameState g)
    {
        Hide();
        states.Push(g);
        Show();
    }

    public void PopMenu()
    {
        Hide();
        states.Pop();
        Show();
    }

    public void PopMenuToState(GameManager.GameState g)
    {
        Hide();
        while (states.Peek() != g)
        {
            states.Pop();
        }
        Show();
    }

    void Hide()
    {
        if (shown != null)
        {
            Destroy(shown.gameObject);
        }
    }

    void Show()
    {
        foreach (BaseMenu menu in menus)
        {
            if (menu.state == states.Peek())
            {
                shown = Instantiate(menu);
                shown.gameObject.SetActive(true);
            }
        }
    }
}
