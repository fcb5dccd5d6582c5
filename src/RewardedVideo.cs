using UnityEngine;

public class RewardedVideo : BaseMenu
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Closes this pop-up by popping it off the menu stack.
    /// </summary>
    public void OnOkayButtonPress()
    {
        MenuManager.Instance.PopMenu();
    }
}
