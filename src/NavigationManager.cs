using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//Custom class for our events
public class CustomEvents : UnityEvent { }

/// <summary>
/// Main manager to keep track of game states for menu
/// </summary>
public class NavigationManager
{
    //Stacks to keep track of current and previous scenes
    public Dictionary<string, Stack> navigationStacks = new Dictionary<string, Stack>();

    //Function to switch to another scene
    public void SwitchSceneAndState(string sceneName, GameManager.GameState g)
    {
            // Loads the named scene, replacing the current one; the state argument does not affect
            // the load.
            Application.LoadLevel(sceneName);
    }
}
