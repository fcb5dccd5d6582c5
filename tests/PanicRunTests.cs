/*
 * Plays the main screen and rounds of the game through taps and waits of simulated time. It checks
 * the clock, score, coins and best, the saved prefs, sound volumes and the character's movement.
 * Hit and Miss from GameTest drop hurdles so that they land on the running character or away from
 * it. TurnsAfter repeats a drop until the character has faced each way, so the turn after a hit or
 * miss is checked in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanicRunTests : GameTest
{
    [Fact]
    public void OpeningShowsCoinsMusicTutorialAndModeWhileTheCharacterRuns()
    {
        // Seven coins are saved and the run reopened, so the main screen reads them.
        PlayerPrefs.SetInt("coin", 7);
        PlayerPrefs.Save();
        Open();

        Assert.Equal(GameManager.GameState.PanicRun, Shown);
        Assert.Equal("7", Run.currentCoins.text);
        Assert.True(SoundManager.Instance.Looper.isPlaying);
        Assert.Same(SoundManager.Instance.BGz[0], SoundManager.Instance.Looper.clip);
        // Fresh prefs mean the tutorial is unseen, and mode 1 (survival) is the default label.
        Assert.True(Run.tutorialPopUp.activeInHierarchy);
        Assert.True(Run.survivalText.activeInHierarchy);
        Assert.False(Run.timeTrail.activeInHierarchy);
        var xs = new List<float>();
        // Samples x every half second for 20 seconds. From the fourth sample on (after 1.5 s),
        // exactly one window is lit at each sample.
        for (int i = 0; i < 40; i++)
        {
            Engine.Wait(0.5f);
            xs.Add(Run.character.transform.localPosition.x);
            if (i > 2)
                Assert.Single(Run.windowArray, w => w.GetComponent<Image>().sprite == Run.windowOn);
        }
        // The first run takes the character right; after it, it keeps going both ways.
        Assert.Contains(xs.Skip(4), x => x > 200);
        Assert.Contains(xs.Skip(4), x => x < -200);
    }

    [Fact]
    public void ModeButtonsSetTheModeAndSwapTheLabels()
    {
        Tap("ModeNext");
        // Mode 2 is the time trial, and the labels swap with each mode.
        Assert.Equal(2, GameManager.Instance._GAME_MODE);
        Assert.False(Run.survivalText.activeInHierarchy);
        Assert.True(Run.timeTrail.activeInHierarchy);
        Tap("ModeBack");
        Assert.Equal(1, GameManager.Instance._GAME_MODE);
        Assert.True(Run.survivalText.activeInHierarchy);
        Assert.False(Run.timeTrail.activeInHierarchy);
    }

    [Fact]
    public void TheTutorialStartsTheClockOnceSeenAndSurvivalRunsWithoutOne()
    {
        Tap("ModeNext");
        Tap("Play");
        Assert.True(Run.tutorialPopUp.activeInHierarchy);
        Assert.False(Run.clock.activeInHierarchy);
        Tap("Tutorial");
        Assert.Contains("oneTime=1", Saved);
        Assert.False(Run.tutorialPopUp.activeInHierarchy);
        Engine.Wait(2);
        // The clock starts at 60 once the tutorial closes, so after 2 seconds it reads 58.
        Assert.Equal("58", Run.sec.text);
        Assert.Contains("Gameplay:Level:TimeTrial", Output);
        Assert.Equal(SoundManager.Instance.characterOneRuning, SoundManager.Instance.OneShotSfxLoop.clip);
        Assert.True(SoundManager.Instance.OneShotSfxLoop.isPlaying);

        Open();
        // oneTime was saved, so the new run skips the tutorial. Survival shows the play UI without
        // a clock.
        Assert.False(Run.tutorialPopUp.activeInHierarchy);
        Tap("ModeBack");
        Tap("Play");
        Assert.False(Run.clock.activeInHierarchy);
        Assert.True(Run.UI.activeInHierarchy);
        Assert.Contains("Gameplay:Level:SurvivalMode", Output);
    }

    [Fact]
    public void HitsScoreEvenScoresEarnCoinsAndThreeInARowAddTenSeconds()
    {
        StartRound();
        Hit();
        // The first hit scores 1 and leaves the hurdles disabled until they reset, so a tap then
        // starts no drop and earns no coin.
        Assert.Equal(1, Score);
        Assert.False(HurdlesReady);
        Tap("HurdleButton1");
        Assert.False(Run.realHurdleArray[0].GetComponent<TweenPosition>().enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Hit();
        Assert.Equal(2, Score);
        // Score 2, an even score, earns the first coin, which is saved at once.
        Assert.Equal("1", Run.gameCoin.text);
        Assert.Contains("coin=1", Saved);
        int before = Run.mySec;
        float seconds = Hit();
        Assert.Equal(3, Score);
        // The third hit in a row adds 10 seconds, less the time Hit took while the clock ran, give
        // or take one for rounding. For example, from 50 with Hit taking 2.3 s, mySec must be
        // between 56.7 and 58.7.
        Assert.InRange(Run.mySec, before + 10 - seconds - 1, before + 10 - seconds + 1);
        Engine.Wait(2);
        Assert.True(HurdlesReady);
        // Two seconds later the hurdles are back at y 400 and ready.
        Assert.All(Run.realHurdleArray, h => Assert.Equal(400, h.transform.localPosition.y));

        // After a hit the character turns and runs the other way, whichever way it faced.
        TurnsAfter(() => Hit(), 1.5f);
    }

    [Fact]
    public void AMissRunsOnInTimeTrialAndEndsSurvival()
    {
        StartRound();
        Miss();
        // A miss clears the hit streak, and the third SpriteAnimation plays the crazy frames.
        Assert.Equal(0, GameManager.Instance.consectiveHit);
        Assert.Equal(Run.crazyZero.Length, Run.character.GetComponents<SpriteAnimation>()[2].frames.Length);
        Engine.Wait(1);
        Assert.True(HurdlesReady);
        // In a time trial a miss does not end the game; after one second the hurdles are ready
        // again.
        Assert.False(Run.gameOverPopUp.activeInHierarchy);
        // After the crazy spell the character runs the other way, whichever way it faced.
        TurnsAfter(Miss, 1);

        Tap("Pause");
        Tap("Home");
        Tap("ModeBack");
        Tap("Play");
        // In survival (mode 1) one miss opens the game-over popup.
        Miss();
        Assert.True(Run.gameOverPopUp.activeInHierarchy);
    }

    [Fact]
    public void GameOverShowsScoreCoinsAndBestAndKeepsOnlyAHigherBest()
    {
        StartRound();
        Hit();
        Hit();
        while (!Run.gameOverPopUp.activeInHierarchy)
            Engine.Frame();
        Assert.Equal("00", Run.sec.text);
        // Two hits give score 2, one coin (from the even score) and best 2, saved and reported to
        // the leaderboard.
        Assert.Equal(("2", "1", "2"), (Run.score.text, Run.coins.text, Run.best.text));
        Assert.Contains("Best=2", Saved);
        Assert.Contains("Leaderboard best: score 2", Output);
        Engine.Wait(3);
        // Three seconds after game over the game is frozen, and the first game over shows no ad.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("Ad shown", Output);

        Tap("Restart");
        Hit();
        Hit();
        Engine.Wait(62);
        // The same score of 2 does not beat the best, so it is not reported again and only one
        // leaderboard line exists.
        Assert.Equal(("2", "2"), (Run.score.text, Run.best.text));
        Assert.Single(Output.Split('\n'), l => l.StartsWith("Leaderboard"));
    }

    [Fact]
    public void TheThirdGameOverOfOneScreenShowsAnInterstitial()
    {
        StartRound();
        for (int i = 0; i < 3; i++)
        {
            Assert.DoesNotContain("Ad shown: video", Output);
            // Setting the clock to zero and ticking it forces a game over. Waiting 3.1 seconds
            // lets each end run before the next.
            Run.mySec = 0;
            Run.TimeDecrement();
            Engine.Wait(3.1f);
        }
        Assert.Contains("Ad shown: video", Output);
    }

    [Fact]
    public void PauseFreezesAndSilencesUntilResume()
    {
        StartRound();
        Tap("Pause");
        string sec = Run.sec.text;
        var at = Run.character.transform.localPosition;
        Engine.Wait(3);
        Assert.True(Run.pausePopUp.activeInHierarchy);
        // While paused for 3 seconds the clock and the character stay put, and both sources are at
        // volume 0.
        Assert.Equal(sec, Run.sec.text);
        Assert.Equal(at, Run.character.transform.localPosition);
        Assert.Equal((0f, 0f), (SoundManager.Instance.OneShot.volume, SoundManager.Instance.Looper.volume));
        Tap("Resume");
        Engine.Wait(2);
        Assert.False(Run.pausePopUp.activeInHierarchy);
        Assert.NotEqual(sec, Run.sec.text);
        // After Resume the clock moves again and the volumes return to 0.3 and 1.
        Assert.Equal((0.3f, 1f), (SoundManager.Instance.OneShot.volume, SoundManager.Instance.Looper.volume));
    }

    [Fact]
    public void RestartPlaysAgainAtOnceAndHomeGoesToTheMainMenu()
    {
        StartRound();
        Hit();
        var screen = Run;
        Tap("Pause");
        Tap("Restart");
        // Restart builds a fresh screen at score 0, with time running and the clock shown at once
        // instead of the front menu.
        Assert.NotSame(screen, Run);
        Assert.Equal(0, Score);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Run.clock.activeInHierarchy);
        Assert.False(Run.frontMainMenu.activeInHierarchy);
        Tap("Pause");
        Tap("Home");
        // Home unfreezes time as well and shows the front menu without the play UI.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Run.frontMainMenu.activeInHierarchy);
        Assert.False(Run.UI.activeInHierarchy);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheirAddresses()
    {
        Tap("RateUs");
        // The stub's OpenURL only logs, so each address is read from the captured output.
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.panic.run.craziness.overloaded", Output);
        Tap("MoreGames");
        Assert.Contains("Open URL https://play.google.com/store/apps/dev?id=", Output);
    }
}
