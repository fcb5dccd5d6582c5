/*
 * Drives the menus the way a player does: it taps buttons by object name, presses the back key and
 * pushes or pops the menu stack, then checks the saved prefs, the captured output and the scene
 * objects. Each test starts from empty prefs on the main screen, as GameTest sets up. When a test
 * needs saved values to take effect, it saves them and calls Open again, so the new run reads
 * them. Shown names the one menu clone on display, and most checks compare it with a GameState.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BuyingACharacterTakesItsPriceOnceAndTheMainScreenUsesIt()
    {
        // Forty coins, with oneTime set as the tutorial sets it once seen, so no tutorial popup
        // covers the selection. Open rereads the prefs.
        PlayerPrefs.SetInt("coin", 40);
        PlayerPrefs.SetInt("oneTime", 1);
        PlayerPrefs.Save();
        Open();
        Tap("Me");
        var select = Object.FindObjectOfType<CharacterSelection>();
        Assert.Equal("Free", select.coinCount.text);
        Tap("buttonBack");
        // One press of buttonBack reaches a character priced 30, which 40 coins can buy, so the
        // disabled-OK cover is hidden.
        Assert.Equal("30", select.coinCount.text);
        Assert.False(select.buttonOkDisble.activeInHierarchy);
        Assert.False(select.characterTwo.transform.Find("lock").gameObject.activeInHierarchy);
        Tap("buttonBack");
        // The next character costs 50, more than the 40 held, so its OK is covered and Tick leaves
        // the selection open.
        Assert.Equal("50", select.coinCount.text);
        Assert.True(select.buttonOkDisble.activeInHierarchy);
        Tap("Tick");
        Assert.Equal(GameManager.GameState.CharacterSelection, Shown);
        Tap("buttonNext");
        Tap("Tick");
        // Buying the 30 character leaves 40 - 30 = 10 coins, marks Level-1 as owned and selects
        // Index 1. The main screen then uses index 1 for its background, run frames, level props,
        // running sound and hurdle sprites.
        Assert.Equal((10, 1, 1), (PlayerPrefs.GetInt("coin"), PlayerPrefs.GetInt("Level-1"), PlayerPrefs.GetInt("Index")));
        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        Assert.Same(Run.bgSprite[1], Run.bg.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Contains(Run.character.GetComponent<UnityEngine.UI.Image>().sprite, Run.runingOne);
        Assert.True(Run.levelOneStuff.activeInHierarchy);
        Tap("Play");
        Assert.Same(SoundManager.Instance.characterTwoRuning, SoundManager.Instance.OneShotSfxLoop.clip);
        Tap("HurdleButton1");
        Assert.Contains(Run.realHurdleArray[0].GetComponent<UnityEngine.UI.Image>().sprite, Run.randomHurdleOne);

        // Choosing the owned character again must not charge a second time, so the coins stay at
        // 10.
        Tap("Pause");
        Tap("Home");
        Tap("Me");
        Tap("buttonBack");
        Tap("Tick");
        Assert.Equal(10, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void UnlockAllUnlocksNothingUnpaidAndAllFivePaid()
    {
        Tap("Me");
        Tap("UnlockAll");
        Assert.Contains("Purchasing: Purchase failed", Output);
        // Without payment the purchase only logs a failure, and the four paid characters, Level-1
        // to Level-4, stay locked.
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(0, PlayerPrefs.GetInt("Level-" + i)));
        IAPButton.paid = true;
        Tap("UnlockAll");
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(1, PlayerPrefs.GetInt("Level-" + i)));
        // Each press of buttonBack moves one index, as the single press above reached Index 1, so
        // four presses reach index 4. It is owned now, so OK is open and choosing it costs
        // nothing.
        for (int i = 0; i < 4; i++)
            Tap("buttonBack");
        Assert.False(Object.FindObjectOfType<CharacterSelection>().buttonOkDisble.activeInHierarchy);
        Tap("Tick");
        Assert.Equal((0, 4), (PlayerPrefs.GetInt("coin"), PlayerPrefs.GetInt("Index")));
        Assert.Same(Run.bgSprite[4], Run.bg.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(Run.levelFourStuff.activeInHierarchy);
    }

    [Fact]
    public void SettingsTurnSoundAndMusicOffAndOn()
    {
        Tap("Setting");
        var setting = Object.FindObjectOfType<Setting>();
        Assert.True(setting.soundButtonOn.activeInHierarchy);
        Assert.True(setting.musicButtonOn.activeInHierarchy);
        Tap("soundButtonOn");
        Tap("musicButtonOn");
        // The "on" buttons mute: both flags are saved as 1 and all three sources drop to volume 0.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("MuteSFX"), PlayerPrefs.GetInt("MuteLoop")));
        Assert.Equal((0f, 0f, 0f), (SoundManager.Instance.OneShot.volume, SoundManager.Instance.OneShotSfxLoop.volume, SoundManager.Instance.Looper.volume));
        Tap("OK");
        Tap("Setting");
        // Looked up again because the menu shown after reopening can be a fresh clone, and the
        // checks must read that one.
        setting = Object.FindObjectOfType<Setting>();
        Assert.False(setting.soundButtonOn.activeInHierarchy);
        Assert.False(setting.musicButtonOn.activeInHierarchy);
        Tap("soundButtonOff");
        Tap("musicButtonOff");
        Assert.True(setting.soundButtonOn.activeInHierarchy);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("MuteSFX"), PlayerPrefs.GetInt("MuteLoop")));
        // Unmuting restores the effect sources to 0.3 and the music source to 1.
        Assert.Equal((0.3f, 0.3f, 1f), (SoundManager.Instance.OneShot.volume, SoundManager.Instance.OneShotSfxLoop.volume, SoundManager.Instance.Looper.volume));
    }

    [Fact]
    public void ARewardedVideoGivesFiveCoinsOnlyWhenOneIsReady()
    {
        Tap("RewardedVideo");
        Assert.Equal(GameManager.GameState.RewardedVideo, Shown);
        // Watching the video saves 5 coins at once, before OK returns to the main screen with the
        // count shown.
        Assert.Contains("coin=5", Saved);
        Tap("OK");
        Assert.Equal("5", Run.currentCoins.text);
        // With no video ready, the tap neither opens the reward menu nor adds coins.
        Advertisement.ready = false;
        Tap("RewardedVideo");
        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        Assert.Equal(5, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void RemoveAdsPaidStopsInterstitialsInThisRunAndTheNext()
    {
        // Unpaid, Remove Ads changes nothing, so the quit screen still shows an interstitial.
        Tap("RemoveAds");
        Tap("Quit");
        Assert.Contains("Ad shown: video", Output);
        Tap("Cancel");
        IAPButton.paid = true;
        Tap("RemoveAds");
        Assert.Contains("Remove Ads purchased", Output);
        // Split yields one more piece than there are occurrences, so an equal count later means no
        // new "Ad shown" line.
        int shown = Output.Split("Ad shown").Length;
        Tap("Quit");
        Tap("Cancel");
        // A new run reads the saved purchase, so ads stay off there too.
        Open();
        Tap("Quit");
        Assert.Equal(shown, Output.Split("Ad shown").Length);
    }

    [Fact]
    public void QuitAsksFirstAndCancelReturns()
    {
        Tap("Quit");
        Assert.Equal(GameManager.GameState.Exit, Shown);
        Tap("Cancel");
        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        // Cancel must leave the run going; only OK on the quit screen ends it through
        // Application.Quit.
        Assert.False(Engine.quit);
        Tap("Quit");
        Tap("OK");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheBackKeyLeavesCharacterSelectionAndTheSelectionScene()
    {
        Tap("Me");
        Engine.Back();
        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        // The back key on character selection returns to the main screen and logs its handler
        // line; on the main screen it changes nothing.
        Assert.Contains("Custom Back Button Implementation", Output);
        Engine.Back();
        Assert.Equal(GameManager.GameState.PanicRun, Shown);

        Open(GameManager.GameState.GamePlayScene);
        Tap("Play");
        // In the gameplay scene, Play opens the selection scene with the level-complete effect on.
        // Back must close both.
        Assert.True(ParticleManager.Instance.LevelCompleted.activeInHierarchy);
        Engine.Back();
        Assert.Equal(GameManager.GameState.GamePlayScene, Shown);
        Assert.False(ParticleManager.Instance.LevelCompleted.activeInHierarchy);
    }

    [Fact]
    public void GameplayOpensTheSelectionSceneWithTheEffectAndGoAheadHidesIt()
    {
        Open(GameManager.GameState.GamePlayScene);
        Tap("Play");
        Assert.Equal(GameManager.GameState.SelectionScene, Shown);
        Assert.True(ParticleManager.Instance.LevelCompleted.activeInHierarchy);
        Tap("GoAhead");
        Assert.Equal(GameManager.GameState.GamePlayScene, Shown);
        Assert.False(ParticleManager.Instance.LevelCompleted.activeInHierarchy);
    }

    [Fact]
    public void SwitchSceneAndStateLoadsTheSceneAfresh()
    {
        StartRound();
        var manager = GameManager.Instance;
        // Called directly, away from any button, after a round has started. The scene is rebuilt,
        // so GameManager.Instance becomes a different object and the front menu is back.
        new NavigationManager().SwitchSceneAndState(Scene.Name, GameManager.GameState.PanicRun);
        Engine.Frame();
        Assert.NotSame(manager, GameManager.Instance);
        Assert.True(Run.frontMainMenu.activeInHierarchy);
    }

    [Fact]
    public void TheMenuStackShowsAFreshTopAndPopsToAState()
    {
        var first = Run;
        MenuManager.Instance.PushMenu(GameManager.GameState.Setting);
        MenuManager.Instance.PushMenu(GameManager.GameState.Exit);
        MenuManager.Instance.PopMenu();
        // Popping Exit shows the Setting menu beneath it again.
        Assert.Equal(GameManager.GameState.Setting, Shown);
        MenuManager.Instance.PushMenu(GameManager.GameState.CharacterSelection);
        MenuManager.Instance.PopMenuToState(GameManager.GameState.PanicRun);
        Engine.Frame();
        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        // The original screen was destroyed when the stack popped back to PanicRun. The stub's ==
        // counts a destroyed object as null, while Assert.Null would see the live reference, so ==
        // is used here.
        Assert.True(first == null);
        Assert.NotNull(Run);
    }

    [Fact]
    public void BrowsingSlidesTheCharactersForwardAndBack()
    {
        Tap("Me");
        var select = Object.FindObjectOfType<CharacterSelection>();
        Tap("buttonBack");
        Engine.Wait(0.5f);
        // After half a second the slide has finished: one press moves both characters 800 units
        // left, and buttonNext moves them back.
        Assert.Equal((-800f, 0f), (select.characterOne.transform.localPosition.x, select.characterTwo.transform.localPosition.x));
        Tap("buttonNext");
        Engine.Wait(0.5f);
        Assert.Equal((0f, 800f), (select.characterOne.transform.localPosition.x, select.characterTwo.transform.localPosition.x));
    }
}
