/*
 * Quit-confirmation menu that shows an interstitial on start, quits the application on okay, and
 * calls PopMenu on cancel, with a button sound for both choices.
 */
using UnityEngine;

public class Exit : BaseMenu
{
    private void Start()
    {
        AdManager.Instance.ShowInterstitial();
    }

    private void Update()
    {

    }
    public void OnOkayButtonPress()
    {
        Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.buttonSound);

        Application.Quit();
    }

    public void OnCancelButtonPress()
    {
        Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.buttonSound);
        Singleton<MenuManager>.Instance.PopMenu();
    }

}
