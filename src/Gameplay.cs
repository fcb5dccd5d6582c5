/*
 * A menu whose Play pushes the selection-scene state, plus a test callback that logs its arguments
 * and the sender's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Gameplay : BaseMenu {


    public void  Play(){
            Singleton<MenuManager>.Instance.PushMenu (GameManager.GameState.SelectionScene);
    }

    public void OnFinishedTest(string message,int number,GameObject sender)
    {
        Debug.Log(message+" and "+ number);
        Debug.Log(sender.name);
    }

}
