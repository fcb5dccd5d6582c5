/*
 * Shows the level-completed particle effect while this menu is open and hides it again on both
 * exits: forward into gameplay through the menu stack, or back by popping this menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionScene : BaseMenu
{
    public SpriteRenderer sp;

    // Start is called before the first frame update
    void Start()
    {
        ParticleManager.Instance.LevelCompleted.SetActive(true);
    }

    public void GoAhead()
    {

        // The effect is hidden only after the push, so it stays visible until gameplay takes over.
        MenuManager.Instance.PushMenu(GameManager.GameState.GamePlayScene);
        ParticleManager.Instance.LevelCompleted.SetActive(false);

    }

    public void Delay()
    {
    }

    public override void OnBackBtnPress()
    {
        MenuManager.Instance.PopMenu();
        ParticleManager.Instance.LevelCompleted.SetActive(false);

    }
}
