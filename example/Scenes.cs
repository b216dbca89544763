/*
 * Builds the Loading and GamePlay scenes in code and drives them for the console loop. Boot
 * registers the two builders and runs 0.1-second frames until BuildGamePlay has set Game, printing
 * each new progress text on the way. Screen walks the visible part of the Canvas depth first and
 * turns its texts, sprites and interactable buttons into one line. Click, Slide, Toggle, Wait and
 * Park each change one thing and then run frames, so the game's scripts react before the next
 * Screen. Canvas, Progress and Game are shared state that the builders set, so every method after
 * Boot needs Boot to have finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity for this game: builds the Loading and GamePlay scenes in code, as Unity
/// would load them from the scene files, runs frames, and plays a player's taps and the bus's
/// driving (the car package's and the physics' part).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The Loading scene's progress text, set by BuildLoading and polled by Boot after every frame.
    /// </summary>
    public static Text Progress;
    /// <summary>
    /// Stays null while only Loading exists and is set last in BuildGamePlay, so a non-null value
    /// means every screen is wired.
    /// </summary>
    public static GamePlay Game;
    /// <summary>
    /// Root of the GamePlay UI; Screen and Find search only below it.
    /// </summary>
    public static GameObject Canvas;

    /// <summary>Starts the game at the Loading scene and runs frames until GamePlay has started.</summary>
    public static void Boot()
    {
        // Registering only stores the builders. LoadScene then destroys the current roots and runs
        // BuildLoading at once, while GamePlay is built later, inside a frame that finishes an
        // asynchronous load of it.
        UnityHost.RegisterScene("Loading", BuildLoading);
        UnityHost.RegisterScene("GamePlay", BuildGamePlay);
        UnityHost.LoadScene("Loading");
        string shown = null;
        // Once a load of GamePlay is under way, its progress climbs 0.3 a frame (0.3, 0.6, 0.9).
        // The frame after that builds GamePlay and wakes its scripts in the same frame, and that
        // sets Game and ends the loop.
        while (Game == null)
        {
            UnityHost.RunFrame(.1f);
            // Prints only when the text changes, so frames that repeat the same progress give a
            // single line.
            if (Progress.text != shown) Console.WriteLine(shown = Progress.text);
        }
    }

    public static string ActiveScreen
    {
        // The first entry of GameScreens whose own active flag is set; First throws
        // InvalidOperationException if none is.
        get { return Game.GameScreens.First(s => s.activeSelf).name; }
    }

    /// <summary>The active screen, then each visible text, image sprite and interactable button.</summary>
    public static string Screen()
    {
        // Output reads like [GameShopScreen] "text" (spriteName) <ButtonName>: the screen in
        // brackets, then texts in quotes, sprites in parentheses and buttons in angle brackets, in
        // depth-first order.
        List<string> items = new List<string> { "[" + ActiveScreen + "]" };
        // Visible skips inactive subtrees, so hidden screens, guides and the inactive controller
        // slider add nothing.
        foreach (Transform t in Visible(Canvas.transform))
        {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            Button button = t.GetComponent<Button>();
            // A disabled component is left out even when its object is visible.
            if (text != null && text.enabled) items.Add("\"" + text.text + "\"");
            if (image != null && image.enabled && image.sprite != null) items.Add("(" + image.sprite.name + ")");
            if (button != null && button.interactable) items.Add("<" + t.name + ">");
        }
        return string.Join(" ", items);
    }

    /// <summary>A tap: the button is selected and its onClick invoked, in a frame.</summary>
    public static bool Click(string name)
    {
        // Buttons are matched by object name, and one that is not interactable counts as missing,
        // so the caller reports failure instead of tapping.
        Button button = Find<Button>(name);
        if (button == null || !button.interactable) return false;
        // EventSystem.current is set by the EventSystem's OnEnable, which runs in the same frame
        // that built GamePlay. Selecting first lets listeners see the tapped button as the
        // selected object.
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        // Listeners run at once in the order they were added; the shop's Play runs
        // SelectVehicleBody and then PlayGame.
        button.onClick.Invoke();
        // The frame that follows lets Start, Update and any coroutine a listener started advance
        // by 0.1 s.
        UnityHost.RunFrame(.1f);
        return true;
    }

    public static bool Slide(string name, float value)
    {
        Slider slider = Find<Slider>(name);
        if (slider == null) return false;
        // Setting the property raises onValueChanged only when the value differs. Sliding to the
        // current value calls no listener but still runs a frame and returns true. The value is
        // stored as given, with no range applied.
        slider.value = value;
        UnityHost.RunFrame(.1f);
        return true;
    }

    public static bool Toggle(string name)
    {
        Toggle toggle = Find<Toggle>(name);
        if (toggle == null) return false;
        // Toggles start on, so the first toggle of one turns it off, and each flip calls its
        // listener.
        toggle.isOn = !toggle.isOn;
        UnityHost.RunFrame(.1f);
        return true;
    }

    public static void Wait(float seconds)
    {
        // Seconds become whole 0.1-second frames, rounded to even: wait 0.25 gives Math.Round(2.5)
        // = 2 frames, wait 0.26 gives 3, and zero or a negative number gives none.
        for (int i = 0; i < Math.Round(seconds * 10); i++) UnityHost.RunFrame(.1f);
    }

    /// <summary>The bus drives into the parking spot, or out of it, and the spot's trigger is told.</summary>
    public static bool Park(bool enter)
    {
        // FindWithTag sees only active objects, so the "Bus" prefab under the inactive holder
        // never matches. The method returns false until an active bus exists.
        GameObject bus = GameObject.FindWithTag("Bus");
        if (bus == null) return false;
        Vector3 spot = Game.parkingPrefabs.transform.position;
        // Leaving puts the bus 20 units along z from the spot. The position is simply set, with no
        // movement in between.
        bus.transform.position = enter ? spot : spot + new Vector3(0, 0, 20);
        // Stands in for the physics trigger by calling the named handler, private ones included,
        // on every MonoBehaviour of the spot, with the bus's collider as argument. Parking checks
        // that collider's tag, which is the bus object's "Bus" tag.
        Game.parkingPrefabs.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", bus.GetComponent<Collider>());
        UnityHost.RunFrame(.1f);
        return true;
    }

    static T Find<T>(string name) where T : Component
    {
        // Returns the first visible match in depth-first order. When two visible screens share a
        // button name such as Restart or Back, the one built earlier wins.
        return Visible(Canvas.transform).Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null && c.name == name);
    }

    static IEnumerable<Transform> Visible(Transform t)
    {
        // Checks each object's own flag, so an inactive child hides its whole subtree.
        if (!t.gameObject.activeSelf) return new Transform[0];
        return new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Visible(t.GetChild(i))));
    }

    static void BuildLoading()
    {
        // Cleared so that Boot keeps running frames until the GamePlay builder sets it again.
        Game = null;
        Loading loading = new GameObject("Loading").AddComponent<Loading>();
        loading.slider = Add<Slider>("Slider", loading.gameObject);
        // Progress and the Loading script share one Text, so whatever the script writes there is
        // what Boot prints.
        loading.progressText = Progress = Add<Text>("Progress", loading.gameObject);
        AudioClipFiles clips = new GameObject("AudioClipFiles").AddComponent<AudioClipFiles>();
        // The clip exists only by name; the sound replacement prints that name when music plays.
        clips.backgroundMusicAudioClip = new AudioClip { name = "background" };
    }

    static void BuildGamePlay()
    {
        // Roots are woken in creation order, so these managers run Awake and set their instance
        // before GamePlay's scripts wake in the same frame.
        new GameObject("ScoreManager").AddComponent<ScoreManager>();
        new GameObject("CurrencyManager").AddComponent<CurrencyManager>();
        // Its OnEnable sets EventSystem.current, which Click needs.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GamePlay game = new GameObject("GamePlay").AddComponent<GamePlay>();
        game.rccCamera = new GameObject("RCCCamera");
        game.rccCamera.AddComponent<RCC_Camera>();

        game.AllLevels = new GameObject("AllLevels");
        // Three levels named "01", "02" and "03", with LevelCompleteTime 60, 90 and 120. Each
        // start point is at x = 100·i and its parking point is 60 units ahead on z.
        for (int i = 1; i <= 3; i++)
        {
            LevelSetting level = Add<LevelSetting>(i.ToString("00"), game.AllLevels);
            level.LevelCompleteTime = 30 + 30 * i;
            Add<Transform>("Vehicle Start Point", level.gameObject).position = new Vector3(100 * i, 0, 0);
            Add<Transform>("Vehicle Parking Point", level.gameObject).position = new Vector3(100 * i, 0, 60);
        }
        game.UILevelNo = 3;

        // Prefabs: under an inactive holder, so that Find and FindWithTag don't see them.
        GameObject prefabs = new GameObject("Prefabs");
        // Because the holder is inactive, RunFrame never wakes the prefabs' scripts, and
        // Instantiate resets the awoken and started flags on copies, so each copy wakes fresh.
        prefabs.SetActive(false);
        game.Button = Add<Button>("Button", prefabs).gameObject;
        game.Button.tag = "LevelNo";
        Add<Text>("Text", game.Button);
        GameObject stars = Add<Transform>("Star", game.Button).gameObject;
        // Star1 to Star3, with sprites star1 to star3, each hidden at the start.
        for (int i = 1; i <= 3; i++) Picture("Star" + i, stars, "star" + i).gameObject.SetActive(false);
        game.vehicleRefrance = Add<RCC_CarControllerV3>("Bus", prefabs).gameObject;
        game.vehicleRefrance.tag = "Bus";
        // A copy of this prefab carries the collider, and Park hands it to the parking trigger.
        game.vehicleRefrance.AddComponent<Collider>();
        // The parking object is a root rather than under Prefabs, so it is active and Park's
        // messages reach it.
        game.parkingScript = new GameObject("Parking").AddComponent<Parking>();
        game.parkingPrefabs = game.parkingScript.gameObject;

        game.BusBodyTexture = new Texture[3];
        game.BusImages = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            game.BusBodyTexture[i] = new Texture();
            game.BusImages[i] = new Sprite { name = "bus" + i };
        }
        // One value per body, in the same order as BusBodyTexture and BusImages.
        game.BusValue = new int[] { 0, 300, 600 };
        game.VehicleBodyMaterial = new Material();
        game.OBjBus = new GameObject("OBjBus");

        Canvas = new GameObject("Canvas");
        GameSetLan lan = Canvas.AddComponent<GameSetLan>();
        List<GameObject> screens = new List<GameObject>();

        // Each screen is an empty child of Canvas named by its StaticScreenName constant. Every
        // screen starts active, and showing or hiding them is left to the game's scripts.
        GameObject menu = Screen(screens, StaticScreenName.GameMenuScreen);
        LanguageChange languageChange = menu.AddComponent<LanguageChange>();
        languageChange.LangiageIcon = Picture("Logo", menu, "logo_cn");
        Tap("Play", menu, game.PlayGame);
        Tap("Shop", menu, game.GameShopScreen);
        Tap("Settings", menu, game.GameSettingScreen);
        Tap("Exit", menu, game.ExitGame);

        GameObject levels = Screen(screens, StaticScreenName.GameLevelScreen);
        game.LevelScreenPanel = levels;
        lan.Time = Add<Text>("Time", levels);
        game.LevelScreenContent = Add<Transform>("LevelScreenContent", levels).gameObject;
        game.scrollbar = Add<Scrollbar>("Scrollbar", levels).gameObject;
        // The returned Label is the button's caption Text, which the language script fills in.
        lan.LevelBack = Label(Tap("Back", levels, game.BackButton));
        // The guide comes back hidden, and its Animator is handed out through the out parameter.
        lan.GuidePlane = Guide(levels, out lan.GuideAni);

        GameObject play = Screen(screens, StaticScreenName.GamePlayScreen);
        game.levelNoText = Add<Text>("LevelNo", play);
        game.timerText = Add<Text>("Timer", play);
        game.GO_Counter = Add<Text>("GO_Counter", play).gameObject;
        game.parkingCounter = Add<Text>("ParkingCounter", play).gameObject;
        game.timeLeftAler = Add<Text>("TimeLeftAlert", play).gameObject;
        game.timeLeftAlerShow = Add<Transform>("AlertShow", play).gameObject;
        game.timeLeftAlerHide = Add<Transform>("AlertHide", play).gameObject;
        // AlertShow stays at the origin and AlertHide sits 100 units up; these are the only two
        // positions set here.
        game.timeLeftAlerHide.transform.position = new Vector3(0, 100, 0);
        Tap("Pause", play, game.GamePause);
        game.GuidePlane = Guide(play, out game.GuideAni);
        Tap("CloseGuide", game.GuidePlane, game.OnCloseGuide);

        GameObject pause = Screen(screens, StaticScreenName.GamePauseScreen);
        Tap("Resume", pause, game.GameResume);
        Tap("Restart", pause, game.GameRestart);
        Tap("Menu", pause, game.GameMenuScreen);

        GameObject over = Screen(screens, StaticScreenName.GameOverScreen);
        Tap("Restart", over, game.GameRestart);
        Tap("Menu", over, game.GameMenuScreen);

        GameObject complete = Screen(screens, StaticScreenName.GameCompleteScreen);
        game.levelScore = Add<Text>("LevelScore", complete).gameObject;
        game.levelHighScore = Add<Text>("LevelHighScore", complete).gameObject;
        game.bonusCurrency = Add<Text>("BonusCurrency", complete).gameObject;
        Tap("Next", complete, game.PlayNextLevel);
        Tap("Restart", complete, game.GameRestart);
        Tap("Menu", complete, game.GameMenuScreen);

        GameObject settings = Screen(screens, StaticScreenName.GameSettingScreen);
        lan.Title = Add<Text>("Title", settings);
        lan.GameVolume = Add<Text>("GameVolumeLabel", settings);
        game.gameVolumeSlider = Add<Slider>("Volume", settings);
        // The listeners drop the new value and call the game's handlers with no argument.
        game.gameVolumeSlider.onValueChanged.AddListener(value => game.GameVolumeChanged());
        lan.Music = Add<Text>("MusicLabel", settings);
        game.gameMusicToggle = Add<Toggle>("Music", settings);
        game.gameMusicToggle.onValueChanged.AddListener(on => game.GameMusicToggle());
        game.gameSoundToggle = Add<Toggle>("Sound", settings);
        game.gameSoundToggle.onValueChanged.AddListener(on => game.GameSoundToggle());
        game.gameControllerSlider = Add<Slider>("Controller", settings);
        game.gameControllerSlider.onValueChanged.AddListener(value => game.GameControllerChanged());
        lan.Controller = game.gameControllerSlider.gameObject;
        // Hidden at the start, so Slide cannot find the controller slider until something
        // activates it.
        lan.Controller.SetActive(false);
        lan.Language = Add<Text>("LanguageLabel", settings);
        lan.lan = Label(Tap("Language", settings, languageChange.ChangeTemLanguage));
        Tap("DeleteProgress", settings, game.DeleteAllGameProgress);
        lan.Back = Label(Tap("Back", settings, game.BackButton));

        GameObject shop = Screen(screens, StaticScreenName.GameShopScreen);
        GameShopScreenlanguage shopLanguage = shop.AddComponent<GameShopScreenlanguage>();
        game.Currency = Add<Text>("Currency", shop).gameObject;
        game.BusImage = Picture("BusImage", shop, "bus0");
        game.PreviousButton = Tap("Previous", shop, game.PreviousBody).gameObject;
        game.NextButton = Tap("Next", shop, game.NextBody).gameObject;
        game.buyScreen = Add<Transform>("BuyScreen", shop).gameObject;
        game.busCost = Add<Text>("BusCost", game.buyScreen).gameObject;
        shopLanguage.Buy = Label(Tap("Buy", game.buyScreen, game.BuyBus));
        game.selectScreen = Add<Transform>("SelectScreen", shop).gameObject;
        Button shopPlay = Tap("Play", shop, game.SelectVehicleBody);
        // A second listener, so a tap runs SelectVehicleBody first and then PlayGame.
        shopPlay.onClick.AddListener(game.PlayGame);
        game.Play = shopPlay.gameObject;
        shopLanguage.play = Label(shopPlay);
        shopLanguage.Back = Label(Tap("Back", shop, game.BackButton));
        shopLanguage.GuidePlane = Guide(shop, out shopLanguage.GuideAni);
        shopLanguage.Clickdayitem = Picture("DailyReward", shop, "reward").gameObject;
        // The reward picture is hidden, and its Click text, added afterwards, is hidden with it.
        shopLanguage.Clickdayitem.SetActive(false);
        shopLanguage.Click = Add<Text>("Click", shopLanguage.Clickdayitem);
        Tap("DayItem", shop, shopLanguage.OnClickDAyItem);

        GameObject exit = Screen(screens, StaticScreenName.GameExitScreen);
        Tap("Yes", exit, game.Yes);
        Tap("No", exit, game.No);

        // Build order (menu, levels, play, pause, over, complete, settings, shop, exit) decides
        // which screen ActiveScreen reports when several are active.
        game.GameScreens = screens.ToArray();
        // Set last; this is what ends Boot's loop.
        Game = game;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        // Checks GetComponent first, so Add<Transform> returns the Transform every object already
        // has instead of adding a second. Any other type gets a new component.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    static GameObject Screen(List<GameObject> screens, string name)
    {
        // An overload of the public Screen(), told apart by its parameters; it also records the
        // screen for GameScreens.
        GameObject screen = Add<Transform>(name, Canvas).gameObject;
        screens.Add(screen);
        return screen;
    }

    static Button Tap(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(Button button)
    {
        // Every caption object is named "Label", so Click and Find never match a caption by the
        // button's name.
        return Add<Text>("Label", button.gameObject);
    }

    static Image Picture(string name, GameObject parent, string sprite)
    {
        Image image = Add<Image>(name, parent);
        // The sprite has only a name; nothing is loaded from Resources.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static GameObject Guide(GameObject screen, out Animator animator)
    {
        GameObject guide = Picture("Guide", screen, "guide").gameObject;
        animator = guide.AddComponent<Animator>();
        // Hidden only after the Animator is added, so the guide shows only when a script activates
        // it.
        guide.SetActive(false);
        return guide;
    }
}
