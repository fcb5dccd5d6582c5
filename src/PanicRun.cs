/*
 * Runs the main play screen. Start dresses the scene for the character picked by the saved Index,
 * provided its Level-N flag is set. It then either leaves the front menu up or, when a restart was
 * requested, goes straight into play. OnPlayButtonClick hides the menu and starts that character's
 * running loop; in mode 2 it also starts a 60 second countdown, which TimeDecrement keeps
 * re-invoking until it ends in the GameOverActive coroutine. The movement methods retarget two
 * TweenPosition components on both character and frontCharacter, and hurdle taps show a random
 * level sprite until HurdleReset re-arms them. Score, coins and best score live in GameManager and
 * PlayerPrefs and are shared with the menu, ad and purchase callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using UnityEngine.Purchasing;
using System.Collections;


public class PanicRun : BaseMenu {
	public GameObject bg;
	/// <summary>
	/// Indexed by the saved character Index (0 to 4) in Start, so it needs at least five entries.
	/// </summary>
	public Sprite[] bgSprite;

	public GameObject character;
	public GameObject frontCharacter;
	public GameObject Window;

	/// <summary>
	/// RandomWindowOn lights one random index from 0 to 8, so this array needs at least nine
	/// entries.
	/// </summary>
	public GameObject[] windowArray;
	public Sprite windowOn,windowOff;

	/// <summary>
	/// Each level's running, dizzy and crazy sets are copied into SpriteAnimation components 0, 1
	/// and 2. The randomHurdle sets are indexed 0 to 9 by OnHurdleClick, so they need ten sprites
	/// each.
	/// </summary>
	public Sprite[] runingZero;
	public Sprite[] crazyZero;
	public Sprite[] dizzyZero;
	public Sprite[] randomHurdleZero;

	public GameObject  levelOneStuff;
	public Sprite[] runingOne;
	public Sprite[] crazyOne;
	public Sprite[] dizzyOne;
	public Sprite[] randomHurdleOne;

	public GameObject levelTwoStuff;
	public Sprite[] runningTwo;
	public Sprite[] crazyTwo;
	public Sprite[] dizzyTwo;
	public Sprite[] randomHurdleTwo;

	public GameObject levelThreeStuff;
	public Sprite[] runningThree;
	public Sprite[] crazyThree;
	public Sprite[] dizzyThree;
	public Sprite[] randomHurdleThree;

	public GameObject levelFourStuff;
	public Sprite[] runningFour;
	public Sprite[] crazyFour;
	public Sprite[] dizzyFour;
	public Sprite[] randomHurdleFour;


	/// <summary>
	/// randForward keeps the last roll made by RandomCharacterMovement, 1 or 2.
	/// </summary>
	public int randForward,randBackward;
	/// <summary>
	/// The two hurdle arrays are paired by index. HurdleReset walks hurdleArray's length over both,
	/// so realHurdleArray must be at least as long.
	/// </summary>
	public GameObject[] hurdleArray;
	public GameObject[] realHurdleArray;

	public GameObject pausePopUp;

	public GameObject soundButtonOn;
	public GameObject musicButtonOn;

	public GameObject gameOverPopUp;

	public Text score;
	public Text coins;
	public Text best;

	public GameObject frontMainMenu;

	public GameObject UI;

	public GameObject survivalText;
	public GameObject timeTrail;

	public GameObject clock;
	public Text min;
	public Text sec;
	/// <summary>
	/// mySec is the number of seconds left in a time trial, counted down by TimeDecrement and
	/// raised by AdTenSec.
	/// </summary>
	public int mySec,myMin;
	public Text gameCoin,gameScore;

	public Text currentCoins;

	/// <summary>
	/// Counts finished rounds on this instance; GameOverActive shows an interstitial on every third
	/// one and then resets it.
	/// </summary>
	int gameOverCount;

	public GameObject tutorialPopUp;

	#region Monobehaviour
	void Start ()
	{
		// Level-0 is written on each Start, so the first character is unlocked even when every
		// other Level-N key is still unset and reads 0.
		PlayerPrefs.SetInt ("Level-0", 1);
		Singleton<SoundManager> .Instance.StopOneShotSfxLoop ();
		Singleton<SoundManager> .Instance.StopBgs ();
		Singleton<SoundManager>.Instance.PlayBackGround(0);
		Singleton<GameManager>.Instance.SCORE = 0;

		gameCoin.text = "" + PlayerPrefs.GetInt ("coin");
		gameScore.text = "" + Singleton<GameManager>.Instance.SCORE;
		currentCoins.text = "" + PlayerPrefs.GetInt ("coin");

		// Clearing the hit flag stops the first movement call from taking the short dash branch.
		Singleton<GameManager> .Instance.isHitMovememt = false;


		// A block runs only when the saved Index matches it and its Level-N flag is 1. If Index
		// points at a locked level, no block runs and the scene keeps its inspector setup.
		// Example: Index 2 with Level-2 = 1 picks bgSprite[2] and the Two sprite sets.
		if(PlayerPrefs.GetInt("Level-0")==1 && PlayerPrefs.GetInt("Index")==0)
		{
			
			bg.GetComponent<Image> ().sprite = bgSprite [0];
			character.GetComponent<Image> ().sprite = runingZero [1];
			// SetNativeSize resizes the rect to the sprite's pixel size, so frames of different
			// sizes are not stretched.
			character.GetComponent<Image> ().SetNativeSize ();
			frontCharacter.GetComponent<Image> ().sprite = runingZero [1];
			frontCharacter.GetComponent<Image> ().SetNativeSize ();
			Window.SetActive (true);
				
			levelOneStuff.SetActive (false);
			levelTwoStuff.SetActive (false);
			levelThreeStuff.SetActive (false);
			levelFourStuff.SetActive (false);
			// The window blink loop is started only for the first background; the other blocks
			// hide Window.
			Invoke ("RandomWindowOn", 1.5f);

			// Each frames array must be at least as long as the sprite array copied into it, or
			// the assignment throws. Slots past the copied length keep their earlier frames.
			for (int i = 0; i < runingZero.Length; i++) {
				character.GetComponents<SpriteAnimation> () [0].frames [i] = runingZero [i];
				frontCharacter.GetComponents<SpriteAnimation> () [0].frames [i] = runingZero [i];
			}

			for (int i = 0; i < dizzyZero.Length; i++) {
				character.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyZero [i];
				frontCharacter.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyZero [i];
			}

			for(int i=0;i<crazyZero.Length;i++)
			{
				character.GetComponents<SpriteAnimation> () [2].frames [i] =crazyZero [i];
				frontCharacter.GetComponents<SpriteAnimation> () [2].frames [i] =crazyZero [i];
			}


		}
			
		if(PlayerPrefs.GetInt("Level-1")==1 && PlayerPrefs.GetInt("Index")==1)
		{
			
			bg.GetComponent<Image> ().sprite = bgSprite [1];
			levelOneStuff.SetActive (true);
			character.GetComponent<Image> ().sprite = runingOne [1];
			character.GetComponent<Image> ().SetNativeSize ();
			levelOneStuff.SetActive (true);
			Window.SetActive (false);
			levelTwoStuff.SetActive (false);
			levelThreeStuff.SetActive (false);
			levelFourStuff.SetActive (false);

				
			for (int i = 0; i < runingOne.Length; i++) {
				character.GetComponents<SpriteAnimation> () [0].frames [i] = runingOne [i];
				frontCharacter.GetComponents<SpriteAnimation> () [0].frames [i] = runingOne [i];
			}

			for (int i = 0; i < dizzyOne.Length; i++) {
				character.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyOne [i];
				frontCharacter.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyOne [i];
			}

			for(int i=0;i<crazyOne.Length;i++)
			{
				character.GetComponents<SpriteAnimation> () [2].frames [i] =crazyOne [i];
				frontCharacter.GetComponents<SpriteAnimation> () [2].frames [i] =crazyOne [i];
			}


		}
			
		if(PlayerPrefs.GetInt("Level-2")==1 && PlayerPrefs.GetInt("Index")==2)
		{
			
			bg.GetComponent<Image> ().sprite = bgSprite [2];
			character.GetComponent<Image> ().sprite = runningTwo [1];
			character.GetComponent<Image> ().SetNativeSize ();
			levelTwoStuff.SetActive (true);
			Window.SetActive (false);
			levelOneStuff.SetActive (false);
			levelThreeStuff.SetActive (false);
			levelFourStuff.SetActive (false);
				
			for (int i = 0; i < runningTwo.Length; i++) {
				character.GetComponents<SpriteAnimation> () [0].frames [i] = runningTwo [i];
				frontCharacter.GetComponents<SpriteAnimation> () [0].frames [i] = runningTwo [i];
			}

			for (int i = 0; i < dizzyTwo.Length; i++) {
				character.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyTwo [i];
				frontCharacter.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyTwo [i];
			}

			for(int i=0;i<crazyTwo.Length;i++)
			{
				character.GetComponents<SpriteAnimation> () [2].frames [i] =crazyTwo [i];
				frontCharacter.GetComponents<SpriteAnimation> () [2].frames [i] =crazyTwo [i];
			}


		}
			
		if(PlayerPrefs.GetInt("Level-3")==1 && PlayerPrefs.GetInt("Index")==3)
		{
			
			bg.GetComponent<Image> ().sprite = bgSprite [3];
			character.GetComponent<Image> ().sprite = runningThree [1];
			character.GetComponent<Image> ().SetNativeSize ();
			levelThreeStuff.SetActive (true);
			Window.SetActive (false);
			levelOneStuff.SetActive (false);
			levelTwoStuff.SetActive (false);
			levelFourStuff.SetActive (false);
				
			for (int i = 0; i < runningThree.Length; i++) {
				character.GetComponents<SpriteAnimation> () [0].frames [i] = runningThree [i];
				frontCharacter.GetComponents<SpriteAnimation> () [0].frames [i] = runningThree [i];
			}

			for (int i = 0; i < dizzyThree.Length; i++) {
				character.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyThree [i];
				frontCharacter.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyThree [i];
			}

			for(int i=0;i<crazyThree.Length;i++)
			{
				character.GetComponents<SpriteAnimation> () [2].frames [i] =crazyThree [i];
				frontCharacter.GetComponents<SpriteAnimation> () [2].frames [i] =crazyThree [i];
			}


		}
			
		if(PlayerPrefs.GetInt("Level-4")==1 && PlayerPrefs.GetInt("Index")==4)
		{
			
			bg.GetComponent<Image> ().sprite = bgSprite [4];
			character.GetComponent<Image> ().sprite = runningFour [1];
			character.GetComponent<Image> ().SetNativeSize ();
			levelFourStuff.SetActive (true);	
			Window.SetActive (false);
			levelOneStuff.SetActive (false);
			levelTwoStuff.SetActive (false);
			levelThreeStuff.SetActive (false);


			for (int i = 0; i < runningFour.Length; i++) {
				character.GetComponents<SpriteAnimation> () [0].frames [i] = runningFour [i];
				frontCharacter.GetComponents<SpriteAnimation> () [0].frames [i] = runningFour [i];
			}

			for (int i = 0; i < dizzyFour.Length; i++) {
				character.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyFour [i];
				frontCharacter.GetComponents<SpriteAnimation> () [1].frames [i] = dizzyFour [i];
			}

			for(int i=0;i<crazyFour.Length;i++)
			{
				character.GetComponents<SpriteAnimation> () [2].frames [i] =crazyFour [i];
				frontCharacter.GetComponents<SpriteAnimation> () [2].frames [i] =crazyFour [i];
			}

		}

		// oneTime reads 0 until TutorialClick saves 1, so the tutorial stays up until it is
		// dismissed once.
		if(PlayerPrefs.GetInt("oneTime")==0)
		{
			tutorialPopUp.SetActive (true);
		}
		else
		{
			tutorialPopUp.SetActive (false);
		}

		// OnRestarButtonPress sets this flag before pushing this screen again, so play starts
		// without going through the front menu.
		if(Singleton<GameManager> .Instance.isRestartPress)
		{
			OnPlayButtonClick ();
		}

		// Mode 1 shows the survival label and any other value shows the time trial label. The mode
		// buttons switch between 1 and 2.
		if(Singleton<GameManager>.Instance._GAME_MODE == 1)
		{
			survivalText.SetActive (true);
			timeTrail.SetActive (false);
		}
		else
		{
			survivalText.SetActive (false);
			timeTrail.SetActive (true);
		}
	}

	public void RandomWindowOn()
	{
		// Dropping any pending call first stops a second trigger from stacking a parallel blink
		// loop.
		CancelInvoke ("RandomWindowOn");
		for (int i = 0; i < windowArray.Length; i++) {

			windowArray [i].GetComponent<Image> ().sprite = windowOff;
			windowArray [i].GetComponent<Image> ().SetNativeSize ();

		}

		// The int overload excludes the upper bound, so rand is 0 to 8.
		int rand = Random.Range (0, 9);

		windowArray [rand].GetComponent<Image> ().sprite = windowOn;
		windowArray [rand].GetComponent<Image> ().SetNativeSize ();

		// The method reschedules itself every 2.5 seconds. Invoke runs on scaled time, so the loop
		// halts while timeScale is 0.
		Invoke ("RandomWindowOn", 2.5f);
	}

	void Update ()
	{
		
	}

	#endregion

	#region

	/// <summary>
	/// Picks a direction with even odds: Range(1, 3) yields 1 or 2, and 1 sends the character
	/// backward while 2 sends it forward.
	/// </summary>
	public void RandomCharacterMovement()
	{
		randForward = Random.Range(1, 3);

		if(randForward == 1)
		{
			CharacterBackward ();
		}
		else
		{
			CharacterForward ();
		}
	}

	/// <summary>
	/// Flips both characters to yaw -180 and moves them toward negative x with their second
	/// TweenPosition. Each object needs at least two TweenPosition components, in that inspector
	/// order.
	/// </summary>
	public void CharacterForward()
	{
		// This is rolled before the hit check, so it is ignored when the hit flag is set.
		int randomForward = Random.Range(1, 3);
		// isHitMovememt is a one-shot flag: it is consumed here and gives a 0.6 second move to x
		// -470.
		if (Singleton<GameManager> .Instance.isHitMovememt) {
			Singleton<GameManager> .Instance.isHitMovememt = false;
			// Disabling both tweens stops any run in progress in either direction before tween [1]
			// is retargeted. Starting from the current local position lets the move continue from
			// where the character stopped instead of jumping.
			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,-180,0);
			character.GetComponents<TweenPosition>()[1].duration = 0.6f;
			character.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [1].to = new Vector3 (-470, -216, 0);
			character.GetComponents<TweenPosition>() [1].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,-180,0);
			frontCharacter.GetComponents<TweenPosition>()[1].duration = 0.6f;
			frontCharacter.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [1].to = new Vector3 (-470, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [1].ResetAndPlay ();

		}
		else if(randomForward == 1)
		{
			// With int arguments Random.Range returns 2 or 3, so the far run to -470 lasts 2 or 3
			// seconds.
			float randomTime = Random.Range(2, 4);

			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,-180,0);
			character.GetComponents<TweenPosition>()[1].duration = randomTime;
			character.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [1].to = new Vector3 (-470, -216, 0);
			character.GetComponents<TweenPosition>() [1].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,-180,0);
			frontCharacter.GetComponents<TweenPosition>()[1].duration = randomTime;
			frontCharacter.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [1].to = new Vector3 (-470, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [1].ResetAndPlay ();
		}
		else 
		{
			// Range(1, 2) with int arguments can only return 1, so the short run to -235 takes one
			// second.
			float randomTime = Random.Range(1, 2);

			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,-180, 0);
			character.GetComponents<TweenPosition>()[1].duration = randomTime;
			character.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [1].to = new Vector3(-235, -216, 0);
			character.GetComponents<TweenPosition>() [1].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,-180, 0);
			frontCharacter.GetComponents<TweenPosition>()[1].duration = randomTime;
			frontCharacter.GetComponents<TweenPosition> () [1].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [1].to = new Vector3(-235, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [1].ResetAndPlay ();
		}
	}

	/// <summary>
	/// Mirrors CharacterForward: yaw 0, tween [0], targets at x 470 or 235, and a 0.5 second move
	/// when the hit flag is set.
	/// </summary>
	public void CharacterBackward()
	{
		int randomBackward = Random.Range(1, 3);

		if (Singleton<GameManager> .Instance.isHitMovememt) {
			Singleton<GameManager> .Instance.isHitMovememt = false;
			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,0,0);
			character.GetComponents<TweenPosition>()[0].duration = 0.5f;
			character.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [0].to = new Vector3 (470, -216, 0);
			character.GetComponents<TweenPosition>() [0].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,0,0);
			frontCharacter.GetComponents<TweenPosition>()[0].duration = 0.5f;
			frontCharacter.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [0].to = new Vector3 (470, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [0].ResetAndPlay ();
		}
		else if(randomBackward == 1)
		{
			// Returns 2 or 3 as a whole number of seconds, the same as in the forward far run.
			float randomTime = Random.Range(2, 4);

			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,0,0);
			character.GetComponents<TweenPosition>()[0].duration = randomTime;
			character.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [0].to = new Vector3 (470, -216, 0);
			character.GetComponents<TweenPosition>() [0].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,0,0);
			frontCharacter.GetComponents<TweenPosition>()[0].duration = randomTime;
			frontCharacter.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [0].to = new Vector3 (470, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [0].ResetAndPlay ();
		}
		else 
		{
			// Only 1 is possible here, so the short run to 235 takes one second.
			float randomTime = Random.Range(1, 2);

			character.GetComponents<TweenPosition>()[1].enabled = false;
			character.GetComponents<TweenPosition>()[0].enabled = false;
			character.transform.eulerAngles = new Vector3 (0,0,0);
			character.GetComponents<TweenPosition>()[0].duration = randomTime;
			character.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			character.GetComponents<TweenPosition> () [0].to = new Vector3(235, -216, 0);
			character.GetComponents<TweenPosition>() [0].ResetAndPlay ();

			frontCharacter.GetComponents<TweenPosition>()[1].enabled = false;
			frontCharacter.GetComponents<TweenPosition>()[0].enabled = false;
			frontCharacter.transform.eulerAngles = new Vector3 (0,0,0);
			frontCharacter.GetComponents<TweenPosition>()[0].duration = randomTime;
			frontCharacter.GetComponents<TweenPosition> () [0].from = character.transform.localPosition;
			frontCharacter.GetComponents<TweenPosition> () [0].to = new Vector3(235, -216, 0);
			frontCharacter.GetComponents<TweenPosition>() [0].ResetAndPlay ();
		}
	}

	#endregion

	#region Hurdle
	/// <summary>
	/// Switching off every hurdle's SpriteButton keeps a second hurdle from being triggered until
	/// HurdleReset turns them back on.
	/// </summary>
	public void OnHurdleClick(GameObject hurdle)
	{
		for (int i = 0; i < hurdleArray.Length; i++) {
			hurdleArray [i].GetComponent<SpriteButton> ().enabled = false;
		}
		// rand, 0 to 9, indexes the ten-sprite set of the current level. If no level check
		// matches, the hurdle keeps its current sprite.
		int rand = Random.Range (0, 10);
		if(PlayerPrefs.GetInt("Level-0")==1 && PlayerPrefs.GetInt("Index")==0)
		{
			hurdle.GetComponent<Image> ().sprite = randomHurdleZero[rand];
		}

		if(PlayerPrefs.GetInt("Level-1")==1 && PlayerPrefs.GetInt("Index")==1)
		{
			hurdle.GetComponent<Image> ().sprite = randomHurdleOne [rand];
		}

		if(PlayerPrefs.GetInt("Level-2")==1 && PlayerPrefs.GetInt("Index")==2)
		{
			hurdle.GetComponent<Image> ().sprite = randomHurdleTwo[rand];
		}

		if(PlayerPrefs.GetInt("Level-3")==1 && PlayerPrefs.GetInt("Index")==3)
		{
			hurdle.GetComponent<Image> ().sprite = randomHurdleThree [rand];
		}

		if(PlayerPrefs.GetInt("Level-4")==1 && PlayerPrefs.GetInt("Index")==4)
		{
			hurdle.GetComponent<Image> ().sprite = randomHurdleFour [rand];
		}

		hurdle.GetComponent<Image> ().SetNativeSize ();
		// The collider is enabled before the tween plays forward, so the hurdle can be hit while
		// it moves in.
		hurdle.GetComponent<BoxCollider2D> ().enabled = true;
		hurdle.GetComponent<TweenPosition> ().PlayForward();
	}

	/// <summary>
	/// Re-arms every hurdle: its tween returns to the start, its collider is enabled and its button
	/// is clickable again.
	/// </summary>
	public void HurdleReset()
	{
		for (int i = 0; i < hurdleArray.Length; i++) {
			realHurdleArray [i].GetComponent<TweenPosition> ().ResetToBeginning();
			realHurdleArray [i].GetComponent<BoxCollider2D> ().enabled = true;
			hurdleArray [i].GetComponent<SpriteButton> ().enabled = true;
		}
	}
	#endregion

	#region ButtonManager

	/// <summary>
	/// Setting timeScale to 0 freezes the Invoke-driven countdown and window loop. Sound is turned
	/// down, not stopped, so Resume can turn it back up.
	/// </summary>
	public void OnPauseButtonClick()
	{
		Singleton<SoundManager> .Instance.OneShotvolumeDown ();
		Singleton<SoundManager> .Instance.LoopVolumeDown ();
		Time.timeScale = 0f;
		pausePopUp.SetActive (true);
	}

	public void OnResumeButtonPress()
	{
		Time.timeScale = 1f;
		Singleton<SoundManager> .Instance.OneShotvolumeUp ();
		Singleton<SoundManager> .Instance.LoopVolumeUp ();
		Singleton<SoundManager> .Instance.PlayOneShots (Singleton<SoundManager> .Instance.buttonSound);
		pausePopUp.SetActive (false);
	}

	/// <summary>
	/// Start reads this flag when the PanicRun screen is pushed and skips straight into play.
	/// timeScale is reset because pause and game over leave it at 0.
	/// </summary>
	public void OnRestarButtonPress()
	{
		Singleton<GameManager>.Instance.isRestartPress = true;
		Singleton<SoundManager> .Instance.OneShotvolumeUp ();
		Singleton<SoundManager> .Instance.LoopVolumeUp ();
		Singleton<SoundManager> .Instance.PlayOneShots (Singleton<SoundManager> .Instance.buttonSound);
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.PanicRun);
		Time.timeScale = 1f;
	}

	public void OnHomeButtonPress()
	{
		// Clearing the flag lets Start show the front menu instead of starting a round.
		Singleton<GameManager>.Instance.isRestartPress = false;
		Singleton<SoundManager> .Instance.OneShotvolumeUp ();
		Singleton<SoundManager> .Instance.LoopVolumeUp ();
		Singleton<SoundManager> .Instance.PlayOneShots (Singleton<SoundManager> .Instance.buttonSound);
		Singleton<MenuManager>.Instance.PopMenuToState(GameManager.GameState.PanicRun);
		Time.timeScale = 1f;
	}


	/// <summary>
	/// Saving oneTime before calling OnPlayButtonClick makes its tutorial check pass, so the round
	/// starts at once.
	/// </summary>
	public void TutorialClick()
	{
		PlayerPrefs.SetInt ("oneTime",1);
		PlayerPrefs.Save ();
		tutorialPopUp.SetActive (false);
		OnPlayButtonClick ();
	}

	/// <summary>
	/// When the tutorial is shown, the code after the branch still runs: the front menu hides, UI
	/// shows and the running loop starts, but no countdown starts.
	/// </summary>
	public void OnPlayButtonClick()
	{
		Singleton<SoundManager>.Instance.StopOneShotSfxLoop();
		Singleton<SoundManager> .Instance.PlayOneShots (Singleton<SoundManager> .Instance.buttonSound);

		if(PlayerPrefs.GetInt("oneTime")==0)
		{
			tutorialPopUp.SetActive (true);
		}
		else
		{
			// In mode 2 a 60 second clock is started. Any other mode runs without a clock.
			if(Singleton<GameManager>.Instance._GAME_MODE == 2)
			{
				// Example: the first tick, 0.5 s later, shows 59, and each later tick comes one
				// second apart until 0.
				myMin = 0;
				mySec = 60;
				min.text = "00";
				clock.SetActive (true);
				Invoke ("TimeDecrement", 0.5f);
				GameAnalytics.NewDesignEvent ("Gameplay:Level:TimeTrial");
			}
			else
			{
				GameAnalytics.NewDesignEvent ("Gameplay:Level:SurvivalMode");
				clock.SetActive (false);
				Debug.Log ("This is survival mode ...");
			}
		}

	
		frontMainMenu.SetActive(false);
		UI.SetActive(true);
		gameCoin.text = PlayerPrefs.GetInt ("coin").ToString();

		currentCoins.text = "" + PlayerPrefs.GetInt ("coin");

		// The same Index and Level-N match used in Start selects the running loop. With no match,
		// no loop plays.
		if(PlayerPrefs.GetInt("Level-0")==1 && PlayerPrefs.GetInt("Index") ==0)
		{
			Singleton<SoundManager> .Instance.PlayOneShotSFXLoop (Singleton<SoundManager> .Instance.characterOneRuning);
		}

		if(PlayerPrefs.GetInt("Level-1")==1 && PlayerPrefs.GetInt("Index") ==1)
		{
			Singleton<SoundManager> .Instance.PlayOneShotSFXLoop (Singleton<SoundManager> .Instance.characterTwoRuning);
		}


		if(PlayerPrefs.GetInt("Level-2")==1 && PlayerPrefs.GetInt("Index") ==2)
		{
			Singleton<SoundManager> .Instance.PlayOneShotSFXLoop (Singleton<SoundManager> .Instance.characterThreeRuning);
		}


		if(PlayerPrefs.GetInt("Level-3")==1 && PlayerPrefs.GetInt("Index") ==3)
		{
			Singleton<SoundManager> .Instance.PlayOneShotSFXLoop (Singleton<SoundManager> .Instance.characterFourRuning);
		}

		if(PlayerPrefs.GetInt("Level-4")==1 && PlayerPrefs.GetInt("Index") ==4)
		{
			Singleton<SoundManager> .Instance.PlayOneShotSFXLoop (Singleton<SoundManager> .Instance.characterFiveRuning);
		}
	}

	public void OnLeaderBoardButtonClick()
	{
		GameAnalytics.NewDesignEvent ("UI-Tap:LeaderboadButton:Success");
		Singleton<SoundManager> .Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
	}

	public void OnMoreGameButtonClick()
	{
		GameAnalytics.NewDesignEvent ("UI-Tap:MoreGamesButton:Success");
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
	}

	public void OnRemoveAdsButtonClicked()
	{
		GameAnalytics.NewDesignEvent("UI-Tap:RemoveAdsButton:success");
	}

	/// <summary>
	/// Logs a business event of 2 USD whatever the product is, then sets RemoveAds on AdManager.
	/// </summary>
	public void OnPurchaseComplete(Product product)
	{
		GameAnalytics.NewBusinessEvent (currency: "USD", amount: 2, itemType: "RemoveAds", itemId: "IAP-1", cartType: "Shop");
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		print(product.metadata.localizedTitle + " purchased");
		AdManager.Instance.RemoveAds = true;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		// The failure reason's enum name becomes part of the design event id.
		GameAnalytics.NewDesignEvent("Purchase:Failed:Because-" + reason.ToString());
		print(product.metadata.localizedTitle + " has failed because " + reason.ToString());
	}

	public void OnMeButtonPress()
	{
		GameAnalytics.NewDesignEvent("UI-Tap:CharacterSelection:success");
		// Stops the running loop before leaving for character selection.
		Singleton<SoundManager> .Instance.StopOneShotSfxLoop();
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.CharacterSelection);
	}

	public void OnSettingButtonPress()
	{
		Singleton<SoundManager> .Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.Setting);
	}

	public void OnRateUsButtonPress()
	{
		GameAnalytics.NewDesignEvent("UI-Tap:RateUsButton:Success");
		Singleton<SoundManager> .Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.panic.run.craziness.overloaded");
	}

	public void ButtonModeBackClick()
	{
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		// 1 is survival. The labels are switched here as well as in Start, so they match
		// _GAME_MODE right away.
		Singleton<GameManager>.Instance._GAME_MODE = 1;
		survivalText.SetActive (true);
		timeTrail.SetActive (false);
	}

	public void ButtonModeNextClick()
	{
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Singleton<GameManager>.Instance._GAME_MODE = 2;
		survivalText.SetActive (false);
		timeTrail.SetActive (true);
	}

	public void OnRewardedVideoClick()
	{
		Singleton<SoundManager> .Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		// The availability event is logged on every tap, and the success event only when an ad is
		// ready; otherwise the method returns without showing anything.
		GameAnalytics.NewDesignEvent ("UI-Tap:RewardedVideoButton:CheckingIfAvailable");
		if (!AdManager.Instance.RewardedAvailable) {
			return;
		}
		GameAnalytics.NewDesignEvent ("UI-Tap:RewardedVideoButton:Success");
		AdManager.Instance.ShowRewardedVideoAd ();
	}

	public void OnRewardedVideoAdCompleted()
	{
		// Adds five coins and saves at once, so the reward is kept even if the app closes before
		// the next save.
		PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 5);
		PlayerPrefs.Save ();
		gameCoin.text = "" + PlayerPrefs.GetInt ("coin");
		currentCoins.text = "" + PlayerPrefs.GetInt ("coin");
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.RewardedVideo);
		GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, "Coins", 5, "Reward", "VideoAd");
	}

	public void OnQuitClick()
	{
		GameAnalytics.NewDesignEvent ("UI:Tap:QuitButton:ExitMenuShown");
		Singleton<SoundManager>.Instance.PlayOneShots(Singleton<SoundManager> .Instance.buttonSound);
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.Exit);
	}

	#endregion

	#region Time Manager
	/// <summary>
	/// Counts mySec down once per second and updates only the seconds label. Cancelling first keeps
	/// a single tick chain. Example: mySec 10 becomes 9 and shows "09"; at 0 the chain ends and
	/// game over starts.
	/// </summary>
	public void TimeDecrement()
	{
		CancelInvoke ("TimeDecrement");
		if(mySec != 0 )
		{
			mySec--;
			sec.text = "" + mySec;
			if(mySec < 10)
			{
				// Pads single digits to two characters, so 7 shows as "07".
				sec.text = "0" + mySec;
			}
			Invoke ("TimeDecrement", 1f);
		}
		else
		{
			// No reschedule happens here, so the countdown chain ends at zero.
			CancelInvoke ("TimeDecrement");
			min.text = "00";
			sec.text = "00";
			StartCoroutine (GameOverActive());
		}
	}

	/// <summary>
	/// Shows the results, waits three real seconds, then freezes the game. WaitForSecondsRealtime
	/// ignores timeScale, so the wait finishes even while time is slowed or stopped.
	/// </summary>
	IEnumerator GameOverActive()
	{
		Singleton<SoundManager> .Instance.StopOneShotSfxLoop();
		Singleton<SoundManager> .Instance.PlayOneShots (Singleton<SoundManager> .Instance.gameOver);
		score.text = "" + Singleton<GameManager>.Instance.SCORE;
		coins.text = "" + PlayerPrefs.GetInt ("coin");
		// Best is written and sent to the leaderboard only on a strictly higher score; tying it
		// changes nothing.
		if(Singleton<GameManager>.Instance.SCORE > PlayerPrefs.GetInt("Best"))
		{
			PlayerPrefs.SetInt ("Best", Singleton<GameManager>.Instance.SCORE);
			PlayerPrefs.Save ();
			best.text = "" + PlayerPrefs.GetInt ("Best");
			Leaderboards.instance.AddScoreToLeaderBoard (PlayerPrefs.GetInt ("Best"));
		}
		else
		{
			best.text = "" + PlayerPrefs.GetInt ("Best");
		}
		gameOverPopUp.SetActive (true);
		yield return new WaitForSecondsRealtime (3f);
		// Example: the count goes 1, 2, then 3 on the third game over, which shows an interstitial
		// and resets it to 0.
		gameOverCount++;
		if(gameOverCount > 2)
		{
			gameOverCount = 0;
			AdManager.Instance.ShowInterstitial();
		}
		// timeScale stays 0 until Resume, Restart or Home sets it back to 1.
		Time.timeScale = 0f;
		Singleton<SoundManager> .Instance.OneShotvolumeDown ();
		Singleton<SoundManager> .Instance.LoopVolumeDown ();
	}
	#endregion

	#region Game Manager

	/// <summary>
	/// Adds one point and awards one saved coin on every even score. Example: scores 1 and 3 give
	/// nothing, while 2 and 4 each add a coin.
	/// </summary>
	public void ScoreUpdate()
	{
		Singleton<GameManager>.Instance.SCORE += 1;
		gameScore.text = "" + Singleton<GameManager>.Instance.SCORE;
		if(Singleton<GameManager>.Instance.SCORE > 0 && Singleton<GameManager>.Instance.SCORE%2 == 0)
		{
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 1);
			PlayerPrefs.Save ();
			gameCoin.text = "" + PlayerPrefs.GetInt ("coin");
		}
	}
	#endregion

	#region Ad Manager

	/// <summary>
	/// Adds ten seconds and restarts ticking one second later, for example mySec 5 becomes 15.
	/// Cancelling first keeps only one tick chain running.
	/// </summary>
	public void AdTenSec()
	{
		CancelInvoke ("TimeDecrement");
		mySec += 10;
		sec.text = "" + mySec;
		Invoke ("TimeDecrement", 1f);
	}
	#endregion
}
