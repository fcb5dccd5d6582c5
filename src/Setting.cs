/*
 * Settings menu that turns sound effects and music on and off. Each toggle writes both a
 * PlayerPrefs value and the matching GameManager flag, which SoundManager rereads every frame to
 * set its volumes. The "on" button objects are shown only while both values say the channel is
 * audible.
 */
using UnityEngine;

public class Setting : BaseMenu
{
    public GameObject soundButtonOn;
    public GameObject musicButtonOn;
    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the button state
        // depends only on the GameManager flag.
        if (PlayerPrefs.GetInt("MuteSFX") == 0 && GameManager.Instance.isMuteSfx)
        {
            soundButtonOn.SetActive(true);
        }
        else
        {
            soundButtonOn.SetActive(false);
        }

        if (PlayerPrefs.GetInt("MuteLoop") == 0 && GameManager.Instance.isMuteLoop)
        {
            musicButtonOn.SetActive(true);
        }
        else
        {
            musicButtonOn.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSoundOnClick()
    {
        // Writing 1 and clearing the flag both mute the channel, so either alone already silences
        // it in SoundManager.
        PlayerPrefs.SetInt("MuteSFX", 1);
        GameManager.Instance.isMuteSfx = false;
        soundButtonOn.SetActive(false);
    }
    public void OnSoundOffClick()
    {
        PlayerPrefs.SetInt("MuteSFX", 0);
        GameManager.Instance.isMuteSfx = true;
        soundButtonOn.SetActive(true);
    }
    public void OnMusicOnClick()
    {
        PlayerPrefs.SetInt("MuteLoop", 1);
        GameManager.Instance.isMuteLoop = false;
        musicButtonOn.SetActive(false);
    }
    public void OnMusicOffClick()
    {
        PlayerPrefs.SetInt("MuteLoop", 0);
        GameManager.Instance.isMuteLoop = true;
        musicButtonOn.SetActive(true);
    }

    public void OnOkayButtonPress()
    {
        MenuManager.Instance.PopMenu();
    }
}
