// The start: builds the game's scene and hands the player's input, a line each, to the engine
// stand-in: tap NAME, back, wait SECONDS, show. An optional argument names the first menu.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Register(args.Length > 0 ? Enum.Parse<GameManager.GameState>(args[0]) : GameManager.GameState.PanicRun);
        Application.LoadLevel(Scene.Name);
        Engine.Frame();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            var words = line.Trim().Split(' ', 2);
            if (words[0] == "tap" && words.Length == 2)
            {
                if (!Engine.Tap(words[1]))
                    Console.WriteLine("Nothing to tap named " + words[1]);
            }
            else if (words[0] == "back")
                Engine.Back();
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Engine.Wait(seconds);
            else if (words[0] == "show")
                Show();
            else if (words[0] != "")
                Console.WriteLine("Type: tap NAME, back, wait SECONDS or show");
        }
        // Unity saves the prefs when the game closes.
        PlayerPrefs.Save();
    }

    /// <summary>Prints the menu shown, each active text and each active button.</summary>
    static void Show()
    {
        var menu = UnityEngine.Object.FindObjectsOfType<BaseMenu>().First(m => m.name.EndsWith("(Clone)"));
        Console.WriteLine("[" + menu.state + "]");
        foreach (var text in menu.GetComponentsInChildren<Text>())
            Console.WriteLine(text.name + ": " + text.text);
        var buttons = menu.GetComponentsInChildren<MonoBehaviour>().Where(b => b.enabled && (b is SpriteButton || b is IAPButton));
        Console.WriteLine("buttons: " + string.Join(" ", buttons.Select(b => b.name).Distinct()));
    }
}
