using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene as a player does, from empty prefs; what the game
/// prints is kept in Output.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Open();
    }

    public void Dispose() => Console.SetOut(console);

    protected string Output => output.ToString();

    /// <summary>A new run of the game, opening on the given menu.</summary>
    protected static void Open(GameManager.GameState first = GameManager.GameState.PanicRun)
    {
        Engine.NewRun(1);
        Scene.Register(first);
        Application.LoadLevel(Scene.Name);
        Engine.Frame();
    }

    protected static void Tap(string name) => Assert.True(Engine.Tap(name), "nothing to tap named " + name);

    protected static PanicRun Run => UnityEngine.Object.FindObjectOfType<PanicRun>();

    protected static GameManager.GameState Shown =>
        UnityEngine.Object.FindObjectsOfType<BaseMenu>().Single(m => m.name.EndsWith("(Clone)")).state;

    protected static int Score => GameManager.Instance.SCORE;

    /// <summary>-1 while the character faces forward (its -180 degree turn), 0 while it faces back.</summary>
    static float Facing => Run.character.transform.rotation.y;

    /// <summary>Drops hurdles until one has landed while the character faced each way, and checks
    /// that it has turned round the given seconds after each.</summary>
    protected static void TurnsAfter(Action drop, float seconds)
    {
        var faced = new HashSet<float>();
        while (faced.Count < 2)
        {
            drop();
            float facing = Facing;
            Engine.Wait(seconds);
            Assert.NotEqual(facing, Facing);
            faced.Add(facing);
        }
    }

    protected static bool HurdlesReady => Run.hurdleArray.All(b => b.GetComponent<SpriteButton>().enabled);

    protected static string Saved => File.ReadAllText("PlayerPrefs.txt");

    /// <summary>Starts a time trial.</summary>
    protected static void StartRound()
    {
        Tap("ModeNext");
        Tap("Play");
        Tap("Tutorial");
    }

    /// <summary>Waits for the hurdles, then drops one where the running character will be when
    /// it falls to it; returns the seconds that passed.</summary>
    protected static float Hit()
    {
        var character = Run.character.transform;
        for (int frame = 0; frame < 5000; frame++)
        {
            float before = character.localPosition.x;
            var running = Running;
            Engine.Frame();
            float x = character.localPosition.x, ahead = x + (x - before) / Engine.frameTime * 0.3f;
            int column = (int)Math.Round((ahead + 470) / 235);
            if (HurdlesReady && running != null && running == Running && x != before
                && Math.Abs(running.to.x - x) > Math.Abs(ahead - x) + 50 && Math.Abs(ahead + 470 - 235 * column) < 30)
            {
                Tap("HurdleButton" + (column + 1));
                Engine.Wait(0.5f);
                return (frame + 2) * Engine.frameTime + 0.5f;
            }
        }
        throw new Exception("no chance to hit the character");
    }

    static TweenPosition Running => Run.character.GetComponents<TweenPosition>().FirstOrDefault(t => t.enabled);

    /// <summary>Drops a hurdle at the far side from the character, onto the "hit" zone.</summary>
    protected static void Miss()
    {
        while (!HurdlesReady)
            Engine.Frame();
        Tap(Run.character.transform.localPosition.x < 0 ? "HurdleButton5" : "HurdleButton1");
        Engine.Wait(0.5f);
    }
}
