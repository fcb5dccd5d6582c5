// The start's scene: builds in code what the game's one Unity scene would hold, since engine scenes
// are not written. Art and sound are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Registers a builder under Name with the engine; loading that scene runs Build, which creates
/// each manager object and one inactive prefab per menu state for MenuManager to copy.
/// </summary>
public static class Scene
{
    public const string Name = "Game";

    /// <summary>Registers the scene, which opens on the given menu, for Application.LoadLevel.</summary>
    public static void Register(GameManager.GameState first) => Engine.RegisterScene(Name, () => Build(first));

    /// <summary>
    /// The managers come first and MenuManager last; MenuManager reads firstState and menus from
    /// Start onward, so setting them just after AddComponent is in time.
    /// </summary>
    static void Build(GameManager.GameState first)
    {
        Make("GameManager").AddComponent<GameManager>();
        var audio = Make("SoundManager");
        // One object holds all three sources, so the array order alone decides which becomes
        // Looper, OneShot and OneShotSfxLoop.
        var sources = new[] { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
        var sound = audio.AddComponent<SoundManager>();
        (sound.Looper, sound.OneShot, sound.OneShotSfxLoop) = (sources[0], sources[1], sources[2]);
        // Fills every public field whose type is exactly AudioClip with a clip named after that
        // field, so a field X gets a clip named X; arrays such as BGz are skipped and set below.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(sound, new AudioClip { name = field.Name });
        // A one-element array, so only index 0 is in range.
        sound.BGz = new[] { new AudioClip { name = "BGz0" } };
        Make("AdManager").AddComponent<AdManager>();
        var particles = Make("ParticleManager").AddComponent<ParticleManager>();
        particles.LevelCompleted = Make("LevelCompleted", particles.gameObject, active: false);
        Make("Leaderboards").AddComponent<Leaderboards>();
        Make("DummyScene").AddComponent<DummyScene>();
        var menus = Make("MenuManager").AddComponent<MenuManager>();
        menus.firstState = first;
        // Seven prefabs, one per GameState value; MenuManager.Show copies each prefab whose state
        // equals the top of its stack, so a state without a prefab would show nothing.
        menus.menus = new[] { PanicRun(), CharacterSelection(), Setting(), Exit(), RewardedVideo(), Gameplay(), SelectionScene() };
    }

    static BaseMenu PanicRun()
    {
        var run = Menu<PanicRun>(GameManager.GameState.PanicRun);
        var root = run.gameObject;
        run.bg = Make("bg", root);
        run.bg.AddComponent<Image>();
        run.Window = Make("Window", root);
        run.windowArray = Enumerable.Range(1, 9).Select(i => Make("window" + i, run.Window)).ToArray();
        foreach (var window in run.windowArray)
            window.AddComponent<Image>();
        run.levelOneStuff = Make("levelOneStuff", root);
        run.levelTwoStuff = Make("levelTwoStuff", root);
        run.levelThreeStuff = Make("levelThreeStuff", root);
        run.levelFourStuff = Make("levelFourStuff", root);

        // The character runs along y -216 between x -470 and 470 under the building.
        run.character = Runner("character", root, run.RandomCharacterMovement);
        // Against an 80 by 80 hurdle the engine reports overlap while centres differ by under 90
        // in x and 115 in y: at y -216 a falling hurdle hits from y -101 down to -331.
        run.character.AddComponent<BoxCollider2D>().size = new Vector2(100, 150);
        run.character.AddComponent<PanicHit>().panicRunScript = run;
        foreach (var effect in new[] { "1", "2", "3", "4", "new", "+1", "+10sec" })
            Make(effect, run.character).AddComponent<ParticleSystem>();
        // A hurdle that misses the character lands on this zone below it.
        var hit = Make("hit", root, 0, -450);
        // At 1200 wide it spans every hurdle column from x -470 to 470; at 100 tall around y -450
        // it meets a hurdle centred between -360 and -540, while the character, 234 higher, never
        // reaches it.
        hit.AddComponent<BoxCollider2D>().size = new Vector2(1200, 100);
        var miss = hit.AddComponent<PanicHit>();
        (miss.panicRunScript, miss.character, miss.particle) = (run, run.character, Make("puff", root));
        miss.particle.AddComponent<ParticleSystem>();

        var menu = run.frontMainMenu = Make("frontMainMenu", root);
        // A second runner on the front menu; with a null callback its runs notify nobody.
        run.frontCharacter = Runner("frontCharacter", menu, null);
        run.currentCoins = Label("currentCoins", menu);
        run.survivalText = Label("survivalText", menu, "SURVIVAL").gameObject;
        run.timeTrail = Label("timeTrail", menu, "TIME TRIAL").gameObject;
        Button("ModeBack", menu, run.ButtonModeBackClick);
        Button("ModeNext", menu, run.ButtonModeNextClick);
        Button("Play", menu, run.OnPlayButtonClick);
        Button("Me", menu, run.OnMeButtonPress);
        Button("Setting", menu, run.OnSettingButtonPress);
        Button("RewardedVideo", menu, run.OnRewardedVideoClick);
        Button("LeaderBoard", menu, run.OnLeaderBoardButtonClick);
        Button("RateUs", menu, run.OnRateUsButtonPress);
        Button("MoreGames", menu, run.OnMoreGameButtonClick);
        Button("Quit", menu, run.OnQuitClick);
        // RemoveAds carries both a SpriteButton and an IAPButton, so one tap calls
        // OnRemoveAdsButtonClicked and also starts the purchase, whose result goes to
        // OnPurchaseComplete or OnPurchaseFailed.
        Store(Button("RemoveAds", menu, run.OnRemoveAdsButtonClicked), "Remove Ads", run.OnPurchaseComplete, run.OnPurchaseFailed);

        // The in-game layer starts inactive, so Pause and the hurdle buttons cannot be tapped by
        // name until it is switched on; the clock inside it starts inactive as well.
        run.UI = Make("UI", root, active: false);
        Button("Pause", run.UI, run.OnPauseButtonClick);
        run.gameCoin = Label("gameCoin", run.UI);
        run.gameScore = Label("gameScore", run.UI);
        run.clock = Make("clock", run.UI, active: false);
        run.min = Label("min", run.clock);
        run.sec = Label("sec", run.clock);
        // Five hurdles wait above the building, one over each place where the character stops.
        run.realHurdleArray = new GameObject[5];
        run.hurdleArray = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Columns at x -470, -235, 0, 235 and 470.
            float x = -470 + 235 * i;
            var hurdle = run.realHurdleArray[i] = Make("Hurdle", root, x, 400);
            hurdle.AddComponent<Image>();
            hurdle.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            // Falls 1000 units in 0.5 s, 40 units per 0.02 s frame, so it spends five or six
            // frames in the character's 230-unit hit band; it stays disabled until played.
            var fall = hurdle.AddComponent<TweenPosition>();
            (fall.from, fall.to, fall.duration, fall.enabled) = (hurdle.transform.localPosition, new Vector3(x, -600, 0), 0.5f, false);
            // hurdleArray holds the tap buttons, realHurdleArray the hurdles; hurdle is declared
            // inside the loop, so each button's closure passes its own hurdle.
            run.hurdleArray[i] = Button("HurdleButton" + (i + 1), run.UI, () => run.OnHurdleClick(hurdle));
        }

        run.tutorialPopUp = Make("tutorialPopUp", root);
        Button("Tutorial", run.tutorialPopUp, run.TutorialClick);
        run.pausePopUp = Make("pausePopUp", root, active: false);
        Button("Resume", run.pausePopUp, run.OnResumeButtonPress);
        Button("Restart", run.pausePopUp, run.OnRestarButtonPress);
        Button("Home", run.pausePopUp, run.OnHomeButtonPress);
        run.gameOverPopUp = Make("gameOverPopUp", root, active: false);
        run.score = Label("score", run.gameOverPopUp);
        run.coins = Label("coins", run.gameOverPopUp);
        run.best = Label("best", run.gameOverPopUp);
        // Restart and Home also exist in the pause popup; a tap by name finds an active object, so
        // it reaches whichever popup is showing, and both copies call the same handlers.
        Button("Restart", run.gameOverPopUp, run.OnRestarButtonPress);
        Button("Home", run.gameOverPopUp, run.OnHomeButtonPress);
        return run;
    }

    static BaseMenu CharacterSelection()
    {
        var select = Menu<CharacterSelection>(GameManager.GameState.CharacterSelection);
        var root = select.gameObject;
        // The first character stands in the middle; the others wait on the right, slide in and
        // slide out to the left.
        var names = new[] { "characterOne", "characterTwo", "characterThree", "characterFour", "characterFive" };
        // characterOne starts at x 0 with only a slide-out tween; the other four start at 800 with
        // slide-in then slide-out, in that component order, and each carries a lock child.
        for (int i = 0; i < names.Length; i++)
        {
            var character = Make(names[i], root, i == 0 ? 0 : 800);
            character.AddComponent<Image>();
            // Ten empty slots: the array must not be empty, since SpriteAnimation takes the frame
            // index modulo its length.
            character.AddComponent<SpriteAnimation>().frames = new Sprite[10];
            if (i > 0)
            {
                Slide(character, 800, 0);
                Make("lock", character);
            }
            Slide(character, 0, -800);
            // Each name must match a public field of CharacterSelection: GetField returns null
            // otherwise and SetValue then throws.
            typeof(CharacterSelection).GetField(names[i]).SetValue(select, character);
        }
        select.buttonBack = Button("buttonBack", root, select.OnBackButtonPress);
        select.buttonNext = Button("buttonNext", root, select.OnNextButtonPress);
        select.coinCount = Label("coinCount", root);
        // The greyed OK lies over the tick while the character costs more than the coins.
        Button("Tick", root, () => { if (!select.buttonOkDisble.activeInHierarchy) select.OnTickButtonPress(); });
        select.buttonOkDisble = Make("buttonOkDisble", root, active: false);
        Button("Back", root, select.OnBackPress);
        // UnlockAll has no SpriteButton, so a tap only starts the purchase.
        Store(Make("UnlockAll", root), "Unlock All", select.OnUnlockAllPurchased, select.OnUnlockAllFailed);
        return select;
    }

    static BaseMenu Setting()
    {
        var setting = Menu<Setting>(GameManager.GameState.Setting);
        var root = setting.gameObject;
        // Each "on" marker covers its "off" button; a tap on the marker turns that sound off.
        Button("soundButtonOff", root, setting.OnSoundOffClick);
        setting.soundButtonOn = Button("soundButtonOn", root, setting.OnSoundOnClick);
        Button("musicButtonOff", root, setting.OnMusicOffClick);
        setting.musicButtonOn = Button("musicButtonOn", root, setting.OnMusicOnClick);
        Button("OK", root, setting.OnOkayButtonPress);
        return setting;
    }

    static BaseMenu Exit()
    {
        var exit = Menu<Exit>(GameManager.GameState.Exit);
        Label("question", exit.gameObject, "Quit the game?");
        Button("OK", exit.gameObject, exit.OnOkayButtonPress);
        Button("Cancel", exit.gameObject, exit.OnCancelButtonPress);
        return exit;
    }

    static BaseMenu RewardedVideo()
    {
        var reward = Menu<RewardedVideo>(GameManager.GameState.RewardedVideo);
        Label("reward", reward.gameObject, "+5 coins");
        Button("OK", reward.gameObject, reward.OnOkayButtonPress);
        return reward;
    }

    static BaseMenu Gameplay()
    {
        var gameplay = Menu<Gameplay>(GameManager.GameState.GamePlayScene);
        Button("Play", gameplay.gameObject, gameplay.Play);
        return gameplay;
    }

    static BaseMenu SelectionScene()
    {
        var selection = Menu<SelectionScene>(GameManager.GameState.SelectionScene);
        selection.sp = selection.gameObject.AddComponent<SpriteRenderer>();
        Button("GoAhead", selection.gameObject, selection.GoAhead);
        return selection;
    }

    /// <summary>An inactive prefab of the menu, with a blank placeholder for each of its sprites
    /// and ten to each sprite array.</summary>
    static T Menu<T>(GameManager.GameState state) where T : BaseMenu, new()
    {
        // The root is created inactive, so the engine gives the prefab's behaviours no Awake,
        // Start or Update; MenuManager later activates a copy named after the state plus (Clone).
        var menu = Make(state.ToString(), active: false).AddComponent<T>();
        menu.state = state;
        // GetFields sees public fields, inherited ones too; a Sprite field X gets a sprite named
        // X, and a Sprite[] field X gets X0 to X9.
        foreach (var field in typeof(T).GetFields())
            if (field.FieldType == typeof(Sprite))
                field.SetValue(menu, new Sprite { name = field.Name });
            else if (field.FieldType == typeof(Sprite[]))
                field.SetValue(menu, Enumerable.Range(0, 10).Select(i => new Sprite { name = field.Name + i }).ToArray());
        return menu;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        // An inactive object also makes every child inactive in the hierarchy, including children
        // added later.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        // The name is the tap target: a tap looks up an active object by this name.
        var button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<SpriteButton>().onClick.AddListener(onClick);
        return button;
    }

    static void Store(GameObject button, string productId, UnityAction<Product> complete, UnityAction<Product, PurchaseFailureReason> failed)
    {
        var iap = button.AddComponent<IAPButton>();
        iap.productId = productId;
        iap.onPurchaseComplete.AddListener(complete);
        iap.onPurchaseFailed.AddListener(failed);
    }

    /// <summary>The character's running, dizzy and crazy animations (running plays) and its two
    /// runs, the first under way.</summary>
    static GameObject Runner(string name, GameObject parent, UnityAction onFinished)
    {
        // Both tweens read this position as their start, so it is set before they are added.
        var runner = Make(name, parent, -470, -216);
        runner.AddComponent<Image>();
        for (int i = 0; i < 3; i++)
        {
            var animation = runner.AddComponent<SpriteAnimation>();
            (animation.frames, animation.enabled) = (new Sprite[10], i == 0);
        }
        for (int i = 0; i < 2; i++)
        {
            // Each run covers 940 units in 2 s, 9.4 units per 0.02 s frame; only the first starts
            // enabled.
            var run = runner.AddComponent<TweenPosition>();
            (run.from, run.to, run.duration, run.enabled) = (runner.transform.localPosition, new Vector3(470, -216, 0), 2f, i == 0);
            if (onFinished != null)
                run.onFinished.AddListener(onFinished);
        }
        return runner;
    }

    static void Slide(GameObject character, float fromX, float toX)
    {
        var slide = character.AddComponent<TweenPosition>();
        (slide.from, slide.to, slide.duration, slide.enabled) = (new Vector3(fromX, 0, 0), new Vector3(toX, 0, 0), 0.3f, false);
    }
}
