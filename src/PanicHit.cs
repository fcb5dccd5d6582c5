/*
 * Handles trigger contacts with objects named Hurdle for two kinds of owner, told apart by this
 * GameObject's name. When the character touches a hurdle, the hit scores: the hurdle is hidden,
 * particles and the selected character's sound play, the GameManager streak grows, and
 * DizzyAnimation starts. When the object named hit touches a hurdle, a puff plays, the streak
 * resets and the character switches to its third animation. The run then either continues through
 * CrazyAnimation or the timer ends, depending on game mode. Both coroutines restore the running
 * animation and sound, move the character and reset the hurdle.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class PanicHit : MonoBehaviour{

    /// <summary>
    /// Receives score, time, movement and hurdle-reset calls from both kinds of owner.
    /// </summary>
    public PanicRun panicRunScript;
    /// <summary>
    /// Puff effect moved to the hurdle's position in the hit branch.
    /// </summary>
    public GameObject particle;

    /// <summary>
    /// The player character, used only when this component sits on the hit object.
    /// </summary>
    public GameObject character;

    // Use this for initialization
    void Start(){
        // Every instance zeroes the shared streak when it starts, so a run begins with no
        // consecutive hits.
        Singleton<GameManager>.Instance.consectiveHit = 0;
    }

    void OnTriggerEnter2D(Collider2D other){
        Debug.Log(name + " OnTriggerEnter " + other.name);

        // Taken when the character itself touches a hurdle; both names must match exactly.
        if (name.Equals("character") && other.name.Equals("Hurdle"))
        {

            // Stops both character tweens and the hurdle's tween so nothing moves during the dizzy
            // pause. The hurdle's collider is also disabled and the hurdle hidden so it cannot
            // trigger again.
            GetComponents<TweenPosition>()[0].enabled = false;
            GetComponents<TweenPosition>()[1].enabled = false;
            other.GetComponent<TweenPosition>().enabled = false;
            other.GetComponent<BoxCollider2D>().enabled = false;
            other.gameObject.SetActive(false);

            // Random.Range with ints excludes its upper bound, so one of the children named 1 to 4
            // plays its particles.
            transform.Find("" + Random.Range(1, 5)).gameObject.GetComponent<ParticleSystem>().Play();
            transform.Find("new").gameObject.GetComponent<ParticleSystem>().Play();
            transform.Find("+1").gameObject.GetComponent<ParticleSystem>().Play();
            // These blocks test Index against 0 to 4, so at most one sound plays. A selected
            // character whose Level flag is not 1 gets no sound.
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.characterOneHit);
            }

            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.characterTwoHit);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.characterThreeHit);
                Debug.Log("its working man ...");
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.characterFourHit);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.characterFiveHit);
            }

            // The streak lives in GameManager so both PanicHit instances share it. On every third
            // hit in a row it resets to 0, plays the +10sec effect and calls AdTenSec.
            Singleton<GameManager>.Instance.consectiveHit++;
            if (Singleton<GameManager>.Instance.consectiveHit == 3)
            {
                transform.Find("+10sec").gameObject.GetComponent<ParticleSystem>().Play();
                Singleton<GameManager>.Instance.consectiveHit = 0;
                panicRunScript.AdTenSec();
            }

            // Swaps the character from animation 0 to animation 1 until DizzyAnimation swaps it
            // back.
            GetComponents<SpriteAnimation>()[0].enabled = false;
            GetComponents<SpriteAnimation>()[1].enabled = true;
            panicRunScript.ScoreUpdate();

            // Passes the hurdle so the coroutine can reactivate it later.
            StartCoroutine(DizzyAnimation(other.gameObject));
        }else if (name.Equals("hit") && other.name.Equals("Hurdle"))
        {
            Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.LoudPuff);
            other.GetComponent<BoxCollider2D>().enabled = false;
            other.GetComponent<TweenPosition>().enabled = false;
            // Places the puff at the hurdle's local position before playing it.
            particle.transform.localPosition = other.transform.localPosition;
            particle.GetComponent<ParticleSystem>().Play();
            other.gameObject.SetActive(false);
            // Any contact on this object breaks the streak.
            Singleton<GameManager>.Instance.consectiveHit = 0;
            character.GetComponents<TweenPosition>()[0].enabled = false;
            character.GetComponents<TweenPosition>()[1].enabled = false;
            character.GetComponents<SpriteAnimation>()[0].enabled = false;
            // The third animation replaces the first until CrazyAnimation reverses the swap.
            character.GetComponents<SpriteAnimation>()[2].enabled = true;
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterOneCrazy);
            }

            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterTwoCrazy);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterThreeCrazy);
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFourCrazy);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFiveCrazy);
            }
            // Mode 2 lets the run continue through CrazyAnimation. Any other mode sets mySec to 0
            // and calls TimeDecrement, and no coroutine then resets the hurdle.
            if (Singleton<GameManager>.Instance._GAME_MODE == 2)
            {
                StartCoroutine(CrazyAnimation(other.gameObject));
            }
            else {
                panicRunScript.mySec = 0;
                panicRunScript.TimeDecrement();
            }
        }
    }

    /// <summary>
    /// Lasts about two seconds after a scored hit: 1 s on animation 1, then 0.5 s on animation 0,
    /// then the move call, then another 0.5 s before the hurdle returns.
    /// </summary>
    IEnumerator DizzyAnimation(GameObject other){
        yield return new WaitForSeconds(1f);
        GetComponents<SpriteAnimation>()[1].enabled = false;
        GetComponents<SpriteAnimation>()[0].enabled = true;
        yield return new WaitForSeconds(0.5f);
        // Reads the rotation quaternion's y component, not an angle. It equals -1 for a half turn
        // about the Y axis, which picks CharacterBackward; any other rotation picks
        // CharacterForward.
        if (transform.rotation.y == -1f){
            Debug.Log("I run -->");
            // The GameManager flag is set before the move call in both directions.
            Singleton<GameManager>.Instance.isHitMovememt = true;
            // Restarts the looping running sound for the selected character; at most one block
            // matches because Index holds a single value.
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterOneRuning);
            }
            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterTwoRuning);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterThreeRuning);
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFourRuning);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFiveRuning);
            }
            panicRunScript.CharacterBackward();
        }      

        else{
            Debug.Log("I run <--");
            Singleton<GameManager>.Instance.isHitMovememt = true;
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterOneRuning);
            }
            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterTwoRuning);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterThreeRuning);
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFourRuning);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFiveRuning);
            }
            panicRunScript.CharacterForward();
        }

        yield return new WaitForSeconds(0.5f);
        // Rewinds the hurdle's tween and shows it again before HurdleReset, since the trigger
        // handler hid it.
        other.GetComponent<TweenPosition>().ResetToBeginning();
        other.SetActive(true);
        panicRunScript.HurdleReset();
    }




    /// <summary>
    /// Recovery for the hit object's case, acting on the character reference instead of this
    /// object. After 0.6 s it swaps animation 2 back to 0, restarts the running sound and moves the
    /// character. Unlike DizzyAnimation, it leaves isHitMovememt untouched and resets the hurdle
    /// with no further wait.
    /// </summary>
    IEnumerator CrazyAnimation(GameObject other)
    {
        yield return new WaitForSeconds(0.6f);
        character.GetComponents<SpriteAnimation>()[2].enabled = false;
        character.GetComponents<SpriteAnimation>()[0].enabled = true;
        // Uses the character's rotation because this component sits on the hit object, not on the
        // character.
        if (character.transform.rotation.y == -1f)
        {
            Debug.Log("I run -->");
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterOneRuning);
            }
            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterTwoRuning);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterThreeRuning);
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFourRuning);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFiveRuning);
            }
            panicRunScript.CharacterBackward();
        }

        else
        {
            Debug.Log("I run <--");
            if (PlayerPrefs.GetInt("Level-0") == 1 && PlayerPrefs.GetInt("Index") == 0)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterOneRuning);
            }
            if (PlayerPrefs.GetInt("Level-1") == 1 && PlayerPrefs.GetInt("Index") == 1)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterTwoRuning);
            }
            if (PlayerPrefs.GetInt("Level-2") == 1 && PlayerPrefs.GetInt("Index") == 2)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterThreeRuning);
            }
            if (PlayerPrefs.GetInt("Level-3") == 1 && PlayerPrefs.GetInt("Index") == 3)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFourRuning);
            }
            if (PlayerPrefs.GetInt("Level-4") == 1 && PlayerPrefs.GetInt("Index") == 4)
            {
                Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
                Singleton<SoundManager>.Instance.PlayOneShotSFXLoop(Singleton<SoundManager>.Instance.characterFiveRuning);
            }
            panicRunScript.CharacterForward();
        }
        // The hurdle was hidden in the trigger handler and is shown again here from the start of
        // its tween.
        other.GetComponent<TweenPosition>().ResetToBeginning();
        other.SetActive(true);
        panicRunScript.HurdleReset();
    }
}
