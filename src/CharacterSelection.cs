/*
 * Drives a five-character picker: a counter running from 5 to 9 marks which character is in view,
 * and the two arrow handlers step it by one while playing or reversing paired position tweens.
 * Each step refreshes the price text and the confirm button's disabled overlay. Start and
 * Initialize swap each paid character's animation frames between lock and normal sprites, based on
 * the stored coin balance or that character's Level flag in PlayerPrefs. The tick handler stores
 * the chosen Index, charges coins once per character, saves, switches to the run state and sends
 * analytics events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using UnityEngine.Events;
using UnityEngine.Purchasing;


public class CharacterSelection : BaseMenu
{
    //Please Find The Below game Object To Move
    private int counter = 5;
    /// <summary>
    /// OnBackButtonPress hides buttonBack on reaching the fifth character, and OnNextButtonPress
    /// hides buttonNext on returning to the first.
    /// </summary>
    public GameObject buttonBack;
    public GameObject buttonNext;

    /// <summary>
    /// Never touched by Initialize and costs nothing on confirm.
    /// </summary>
    public GameObject characterOne;

    /// <summary>
    /// Each of these carries a SpriteAnimation whose frames Initialize swaps, plus TweenPosition
    /// components: [0] plays together with the previous character's tween and [1] with the next
    /// one's.
    /// </summary>
    public GameObject characterTwo;
    public GameObject characterThree;
    public GameObject characterFour;
    public GameObject characterFive;

    /// <summary>
    /// Lock and normal frame sets per character; Initialize copies a set element by element into
    /// the existing frames array of the first SpriteAnimation, so that array must be at least as
    /// long as the set copied.
    /// </summary>
    public Sprite[] characterTwoLock;
    public Sprite[] characterTwoNormal;

    public Sprite[] characterThreeLock;
    public Sprite[] characterThreeNormal;

    public Sprite[] characterFourLock;
    public Sprite[] characterFourNormal;

    public Sprite[] characterFiveLock;
    public Sprite[] characterFiveNormal;

    /// <summary>
    /// Enabled when the character in view costs more than the stored coins and its Level flag is
    /// not 1, hidden otherwise.
    /// </summary>
    public GameObject buttonOkDisble;

    /// <summary>
    /// Shows the price of the character in view: Free, 30, 50, 80 or 150.
    /// </summary>
    public Text coinCount;

    /// <summary>
    /// The getter reads the stored flag. The setter writes it, sets Level-0 through Level-4 to 1
    /// and calls Initialize, so every character's frames switch to the normal set at once.
    /// </summary>
    public bool UnlockAll { get { return PlayerPrefs.GetInt("UnlockAll") > 0; } set { PlayerPrefs.SetInt("UnlockAll", value ? 1 : 0); for (int i = 0; i < 5; i++) { PlayerPrefs.SetInt("Level-" + i, 1); } Initialize(); } }

    /// <summary>
    /// Stops any looping effect, shows the first character's Free price, and hides buttonNext
    /// because counter starts at 5 with no character before it.
    /// </summary>
    void Start()
    {
        Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
        coinCount.text = "Free";
        buttonNext.SetActive(false);
        Initialize();
    }

    /// <summary>
    /// A character shows normal frames if the coin balance reaches its price or its Level flag is
    /// 1. For example, 60 coins and no flags give characters two and three normal frames, while
    /// four and five keep lock frames. Spending coins later does not relock a bought character,
    /// because its flag stays set.
    /// </summary>
    void Initialize()
    {
        if (PlayerPrefs.GetInt("coin") >= 30 || PlayerPrefs.GetInt("Level-1") == 1)
        {
            for (int i = 0; i < characterTwoNormal.Length; i++)
            {
                characterTwo.GetComponents<SpriteAnimation>()[0].frames[i] = characterTwoNormal[i];
            }
        }
        else
        {
            for (int i = 0; i < characterTwoNormal.Length; i++)
            {
                characterTwo.GetComponents<SpriteAnimation>()[0].frames[i] = characterTwoLock[i];
            }
        }
        if (PlayerPrefs.GetInt("coin") >= 50 || PlayerPrefs.GetInt("Level-2") == 1)
        {
            for (int i = 0; i < characterThreeNormal.Length; i++)
            {
                characterThree.GetComponents<SpriteAnimation>()[0].frames[i] = characterThreeNormal[i];
            }
        }
        else
        {
            for (int i = 0; i < characterThreeLock.Length; i++)
            {
                characterThree.GetComponents<SpriteAnimation>()[0].frames[i] = characterThreeLock[i];
            }
        }
        if (PlayerPrefs.GetInt("coin") >= 80 || PlayerPrefs.GetInt("Level-3") == 1)
        {
            for (int i = 0; i < characterFourNormal.Length; i++)
            {
                characterFour.GetComponents<SpriteAnimation>()[0].frames[i] = characterFourNormal[i];
            }
        }
        else
        {
            for (int i = 0; i < characterFourLock.Length; i++)
            {
                characterFour.GetComponents<SpriteAnimation>()[0].frames[i] = characterFourLock[i];
            }
        }
        if (PlayerPrefs.GetInt("coin") >= 150 || PlayerPrefs.GetInt("Level-4") == 1)
        {
            for (int i = 0; i < characterFiveNormal.Length; i++)
            {
                characterFive.GetComponents<SpriteAnimation>()[0].frames[i] = characterFiveNormal[i];
            }
        }
        else
        {
            for (int i = 0; i < characterFiveLock.Length; i++)
            {
                characterFive.GetComponents<SpriteAnimation>()[0].frames[i] = characterFiveLock[i];
            }
        }
    }

    /// <summary>
    /// Moves the view one character along. At counter 5 through 8 it plays a tween pair, increments
    /// counter, sets the price text and toggles the overlay and the lock child. At counter 9 it
    /// only logs.
    /// </summary>
    public void OnBackButtonPress()
    {
        Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.buttonSound);
        if (counter == 5)
        {
            characterOne.GetComponent<TweenPosition>().PlayForward();
            characterTwo.GetComponents<TweenPosition>()[0].PlayForward();
            counter = counter + 1;
            // Leaving the first character makes stepping back possible.
            buttonNext.SetActive(true);
            coinCount.text = "30";

            // Uses the same unlock test as Initialize. The lock child is only ever hidden by this
            // class, never shown again.
            if (PlayerPrefs.GetInt("coin") >= 30 || PlayerPrefs.GetInt("Level-1") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterTwo.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        else if (counter == 6)
        {
            characterTwo.GetComponents<TweenPosition>()[1].PlayForward();
            characterThree.GetComponents<TweenPosition>()[0].PlayForward();
            counter = counter + 1;
            coinCount.text = "50";
            if (PlayerPrefs.GetInt("coin") >= 50 || PlayerPrefs.GetInt("Level-2") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterThree.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        else if (counter == 7)
        {
            characterThree.GetComponents<TweenPosition>()[1].PlayForward();
            characterFour.GetComponents<TweenPosition>()[0].PlayForward();
            counter = counter + 1;
            coinCount.text = "80";

            if (PlayerPrefs.GetInt("coin") >= 80 || PlayerPrefs.GetInt("Level-3") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterFour.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        else if (counter == 8)
        {
            characterFour.GetComponents<TweenPosition>()[1].PlayForward();
            characterFive.GetComponents<TweenPosition>()[0].PlayForward();
            counter = counter + 1;
            // The fifth character is the last one, so this arrow is hidden.
            buttonBack.SetActive(false);
            coinCount.text = "150";
            if (PlayerPrefs.GetInt("coin") >= 150 || PlayerPrefs.GetInt("Level-4") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterFive.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }


        }
        Debug.Log("Back-Counter # " + counter);
    }

    /// <summary>
    /// Mirror of OnBackButtonPress: it reverses the same tween pair, decrements counter and
    /// recomputes the price and lock state for the character now in view. At counter 5 it only
    /// logs.
    /// </summary>
    public void OnNextButtonPress()
    {
        Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.buttonSound);
        if (counter == 6)
        {
            characterOne.GetComponent<TweenPosition>().PlayReverse();
            characterTwo.GetComponents<TweenPosition>()[0].PlayReverse();
            counter = counter - 1;
            buttonNext.SetActive(false);
            buttonBack.SetActive(true);
            // The first character is free, so the disabled overlay is always hidden here.
            coinCount.text = "Free";
            buttonOkDisble.SetActive(false);

        }
        else if (counter == 7)
        {
            characterTwo.GetComponents<TweenPosition>()[1].PlayReverse();
            characterThree.GetComponents<TweenPosition>()[0].PlayReverse();
            counter = counter - 1;
            coinCount.text = "30";

            if (PlayerPrefs.GetInt("coin") >= 30 || PlayerPrefs.GetInt("Level-1") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterTwo.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        else if (counter == 8)
        {
            characterThree.GetComponents<TweenPosition>()[1].PlayReverse();
            characterFour.GetComponents<TweenPosition>()[0].PlayReverse();
            counter = counter - 1;
            coinCount.text = "50";

            if (PlayerPrefs.GetInt("coin") >= 50 || PlayerPrefs.GetInt("Level-2") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterThree.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        else if (counter == 9)
        {
            characterFour.GetComponents<TweenPosition>()[1].PlayReverse();
            characterFive.GetComponents<TweenPosition>()[0].PlayReverse();
            counter = counter - 1;
            // Leaving the fifth character restores the arrow hidden at counter 9.
            buttonBack.SetActive(true);
            coinCount.text = "80";
            
            if (PlayerPrefs.GetInt("coin") >= 80 || PlayerPrefs.GetInt("Level-3") == 1)
            {
                buttonOkDisble.SetActive(false);
                characterFour.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                buttonOkDisble.SetActive(true);
            }

        }
        Debug.Log("Front-Counter # " + counter);
    }

    /// <summary>
    /// Shows an interstitial, then returns the menu stack to the run state without changing the
    /// selection.
    /// </summary>
    public void OnBackPress()
    {
        AdManager.Instance.ShowInterstitial();
        Singleton<MenuManager>.Instance.PopMenuToState(GameManager.GameState.PanicRun);
    }

    /// <summary>
    /// Saves the character in view as Index and charges its price only while its Level flag is
    /// still 0, then sets that flag so picking it again is free. For example, counter 8 with 100
    /// coins and Level-3 at 0 leaves 20 coins and reports an 80-coin sink.
    /// </summary>
    public void OnTickButtonPress()
    {
        int coin = 0;

        string characterName=string.Empty;

        AdManager.Instance.ShowInterstitial();
        Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager>.Instance.buttonSound);
        if (counter == 5)
        {
            PlayerPrefs.SetInt("Index", 0);
            // Level-0 is set only on picking the first character; PanicHit's sound checks need it
            // together with Index 0.
            PlayerPrefs.SetInt("Level-0", 1);
            coin = 0;
            characterName = "Tooglie";
        }
        else if (counter == 6)
        {
            PlayerPrefs.SetInt("Index", 1);
            characterName = "Pigglie";
            
            if (PlayerPrefs.GetInt("Level-1") == 0)
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - 30);
                PlayerPrefs.SetInt("Level-1", 1);
                coin = 30;
            }
            
        }
        else if (counter == 7)
        {
            PlayerPrefs.SetInt("Index", 2);
            characterName = "Kooklie";
            
            if (PlayerPrefs.GetInt("Level-2") == 0)
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - 50);
                PlayerPrefs.SetInt("Level-2", 1);
                coin = 50;
            }
        }
        else if (counter == 8)
        {
            PlayerPrefs.SetInt("Index", 3);
            characterName = "Jugglie";
            if (PlayerPrefs.GetInt("Level-3") == 0)
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - 80);
                PlayerPrefs.SetInt("Level-3", 1);
                coin = 80;
            }
        }
        else if (counter == 9)
        {
            PlayerPrefs.SetInt("Index", 4);
            characterName = "Googlie";
            if (PlayerPrefs.GetInt("Level-4") == 0)
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - 150);
                PlayerPrefs.SetInt("Level-4", 1);
                coin = 150;
            }
        }

        // Writes Index, coin and Level flags to disk before the menu switch.
        PlayerPrefs.Save();
        Singleton<MenuManager>.Instance.PopMenu();
        Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.PanicRun);
        // Only a paid unlock is reported as a coin sink, while the design event is sent for every
        // pick.
        if (coin > 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", coin, "Character", characterName);
        }
        GameAnalytics.NewDesignEvent("UI-Tap:SelectCharacter:"+characterName);
    }

    /// <summary>
    /// Assigning UnlockAll runs its setter, which sets all Level flags and redraws the frames.
    /// </summary>
    public void OnUnlockAllPurchased(Product product)
    {
        print("Purchasing: UnlockAll purchased");
        UnlockAll = true;
    }

    /// <summary>
    /// Only logs the reason and leaves all stored state unchanged.
    /// </summary>
    public void OnUnlockAllFailed(Product product, PurchaseFailureReason reason)
    {
        print("Purchasing: Purchase failed because " + reason);
    }
}
