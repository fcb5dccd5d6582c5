/*
 * Singleton that owns three audio sources: background music (Looper), single effects (OneShot) and
 * repeating effects (OneShotSfxLoop), plus the clips other code passes to them. Callers choose a
 * clip and a source through the Play methods. Volume is not kept from those calls: Update sets it
 * again every frame from the PlayerPrefs mute keys and the GameManager flags, and the volume
 * methods work mainly by changing those flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : Singleton<SoundManager>
{

    [Header("Audio Sources")]
    [Space(5)]
    public AudioSource Looper;
    public AudioSource OneShot;
    public AudioSource OneShotSfxLoop;

    [Space(5)]
    [Header("BG Sounds")]
    [Space(5)]
    public AudioClip[] BGz;

    [Space(5)]
    [Header("OneShot Sounds")]
    [Space(5)]
    public AudioClip characterOneRuning;
    public AudioClip characterOneHit;
    public AudioClip characterOneCrazy;

    public AudioClip characterTwoRuning;
    public AudioClip characterTwoHit;
    public AudioClip characterTwoCrazy;

    public AudioClip characterThreeRuning;
    public AudioClip characterThreeHit;
    public AudioClip characterThreeCrazy;

    public AudioClip characterFourRuning;
    public AudioClip characterFourHit;
    public AudioClip characterFourCrazy;

    public AudioClip characterFiveRuning;
    public AudioClip characterFiveHit;
    public AudioClip characterFiveCrazy;
    public AudioClip popUp;
    public AudioClip buttonSound;
    public AudioClip LoudPuff;
    public AudioClip gameOver;

    // Update is called once per frame
    void Update()
    {
        // Effects play at 0.3 only when MuteSFX is 0 and isMuteSfx is true; a pref of 1 or a false
        // flag gives 0.
        if (PlayerPrefs.GetInt("MuteSFX") == 0 && GameManager.Instance.isMuteSfx)
        {
            OneShot.volume = 0.3f;
            OneShotSfxLoop.volume = 0.3f;
        }
        else
        {
            OneShot.volume = 0f;
            OneShotSfxLoop.volume = 0f;
        }

        if (PlayerPrefs.GetInt("MuteLoop") == 0 && GameManager.Instance.isMuteLoop)
        {
            Looper.volume = 1f;
        }
        else
        {
            Looper.volume = 0f;
        }
    }
    private void Start()
    {
        OneShot.volume = 0.3f;
        OneShotSfxLoop.volume = 0.3f;
        Looper.volume = 1f;
    }

    /// <summary>
    /// index must lie within BGz, or the array access throws.
    /// </summary>
    public void PlayBackGround(int index)
    {
        Looper.clip = BGz[index];
        Looper.Play();
    }

    public void StopBgs()
    {
        Looper.Stop();
    }


    public void StopOneShotSfxLoop()
    {
        OneShotSfxLoop.Stop();
    }

    /// <summary>
    /// Setting the clip and calling Play restarts this source, so a new effect cuts off one still
    /// playing on it.
    /// </summary>
    public void PlayOneShots(AudioClip toPlay)
    {
        OneShot.clip = toPlay;
        OneShot.Play();
    }

    public void PlayOneShotSFXLoop(AudioClip toPlay)
    {
        OneShotSfxLoop.clip = toPlay;
        OneShotSfxLoop.Play();
    }



    /// <summary>
    /// Only the flag change lasts, because Update rewrites the volume next frame, giving 0.3 only
    /// if the MuteSFX pref is also 0.
    /// </summary>
    public void OneShotvolumeUp()
    {
        OneShot.volume = 0.3f;
        GameManager.Instance.isMuteSfx = true;
    }
    public void OneShotvolumeDown()
    {
        OneShot.volume = 0f;
        GameManager.Instance.isMuteSfx = false;
    }

    /// <summary>
    /// As with the effect methods, Update overrides these volumes each frame from the MuteLoop pref
    /// and this flag.
    /// </summary>
    public void LoopVolumeUp()
    {
        OneShotSfxLoop.volume = 0.3f;
        Looper.volume = 1f;
        GameManager.Instance.isMuteLoop = true;
    }
    public void LoopVolumeDown()
    {
        OneShotSfxLoop.volume = 0f;
        Looper.volume = 0f;
        GameManager.Instance.isMuteLoop = false;
    }

}
