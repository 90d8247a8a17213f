// The engine's part for this game: builds its three scenes, shows the screen and turns typed words into clicks.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are set by the scene builders below and replaced each time their scene is loaded
    /// again; each stays null until its scene has been built once.
    /// </summary>
    public static MainMenu menu;
    public static Setting setting;
    public static GameManager game;
    static readonly string[] suits = { "rock", "paper", "scissors" };

    /// <summary>
    /// True while the pause popup or the result is up; either one blocks picks and pause and makes
    /// restart and menu available.
    /// </summary>
    static bool Covered => game.popupObj.activeSelf || game.resultObj.activeSelf;
    static bool Playing => game.playObj.activeSelf && !Covered;

    public static void Boot(string prefsFile)
    {
        Engine.Reset(prefsFile);
        // Clears the instance left by an earlier Boot, whose objects Reset has just dropped.
        AudioManager.instance = null;
        Engine.scenes["Main Menu"] = BuildMainMenu;
        Engine.scenes["Setting"] = BuildSetting;
        Engine.scenes["Gameplay"] = BuildGameplay;
        // A single load clears Engine.loaded and then runs BuildMainMenu and the Awake and Start
        // of the scripts it made.
        SceneManager.LoadScene("Main Menu");
    }

    /// <summary>
    /// Makes a GameObject under the given name and returns its new component, which is what the
    /// builders keep a reference to.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void BuildMainMenu()
    {
        // This runs at every load of Main Menu, so each return to the menu makes another
        // AudioManager; the tests expect AudioManager.instance to stay the first one.
        var audio = Make<AudioManager>("AudioManager");
        audio.bgmClip = new AudioClip { name = "music" };
        audio.bgmAudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.bgmAudioSource.clip = audio.bgmClip;
        audio.sfxbutton = audio.gameObject.AddComponent<AudioSource>();
        audio.sfxbutton.clip = new AudioClip { name = "click" };
        menu = Make<MainMenu>("MainMenu");
        menu.gameSceneName = "Gameplay";
        menu.settingSceneName = "Setting";
        menu.muteToggle = Make<Toggle>("Mute");
        // The toggle calls this only when isOn really changes, so typing mute flips it and fires
        // it each time.
        menu.muteToggle.onValueChanged = menu.OnMuteToggle;
        menu.TargetImage = new GameObject("SoundOn");
    }

    static void BuildSetting()
    {
        setting = Make<Setting>("Setting");
        setting.volumeSlider = Make<Slider>("Volume");
        // The slider clamps to 0..1 and calls SetVolume only on a change, so setting the same
        // value twice fires once.
        setting.volumeSlider.onValueChanged = setting.SetVolume;
        setting.MainMenuSceneName = "Main Menu";
    }

    static void BuildGameplay()
    {
        game = Make<GameManager>("GameManager");
        game.countdownObj = Make<TextMeshProUGUI>("Countdown").gameObject;
        game.playObj = new GameObject("Play");
        // Pick finds these two by name among Play's direct children, so the names must match
        // "Player" and "Enemy".
        Make<Image>("Player").transform.SetParent(game.playObj.transform);
        Make<Image>("Enemy").transform.SetParent(game.playObj.transform);
        game.resultText = Make<TextMeshProUGUI>("Result");
        game.resultObj = game.resultText.gameObject;
        game.popupObj = new GameObject("Popup");
        // Only the popup starts hidden; the countdown, play and result objects start active here.
        game.popupObj.SetActive(false);
        game.PlayerHPBar = Make<Image>("PlayerHP");
        game.EnemyHPBar = Make<Image>("EnemyHP");
        game.sfxDamage = Make<AudioSource>("Damage");
        game.damageclip1 = new AudioClip { name = "damage1" };
        game.damageclip2 = new AudioClip { name = "damage2" };
        game.clashclip = new AudioClip { name = "clash" };
    }

    /// <summary>
    /// Returns the sprite name on that side's image, or null while no sprite is set; a side that is
    /// not a child of Play makes Find return null and throws.
    /// </summary>
    public static string Pick(string side) => game.playObj.transform.Find(side).GetComponent<Image>().sprite?.name;

    public static string Screen()
    {
        var music = AudioManager.instance.bgmAudioSource;
        // For example, with Setting open over the menu: "[Main Menu + Setting] music playing at
        // 0.4 | mute off, sound image shown | volume slider 0.4".
        var line = $"[{string.Join(" + ", Engine.loaded)}] music {(music.isPlaying ? "playing" : "stopped")} at {music.volume:0.##}{(AudioManager.instance.IsMuted() ? ", muted" : "")}";
        foreach (var scene in Engine.loaded)
        {
            // Adds one section per loaded scene in load order; any name other than Main Menu and
            // Setting is read as Gameplay.
            line += scene switch
            {
                "Main Menu" => $" | mute {(menu.muteToggle.isOn ? "on" : "off")}, sound image {(menu.TargetImage.activeSelf ? "shown" : "hidden")}",
                "Setting" => $" | volume slider {setting.volumeSlider.value:0.##}",
                _ => Gameplay()
            };
        }
        return line;
    }

    static string Gameplay()
    {
        var line = game.countdownObj.activeSelf ? $" | countdown \"{game.countdownObj.GetComponent<TextMeshProUGUI>().text}\"" : "";
        // HP is fillAmount as a percent with no decimals, so 0.7 shows as "HP 70"; a side with no
        // pick shows "-".
        line += $" | player {Pick("Player") ?? "-"}, HP {game.PlayerHPBar.fillAmount * 100:0} | enemy {Pick("Enemy") ?? "-"}, HP {game.EnemyHPBar.fillAmount * 100:0}";
        line += game.popupObj.activeSelf ? " | paused" : "";
        return line + (game.resultObj.activeSelf ? " | " + game.resultText.text : "");
    }

    // A click on the control that a word names, if the screen in front shows it.
    public static void Click(string line)
    {
        // Runs of spaces give no empty words; a blank line has no first word, so it matches no
        // case and is reported as missing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last loaded scene is the one in front, so with Setting open over Main Menu only the
        // Setting words count.
        Action click = (Engine.loaded[^1], words.FirstOrDefault()) switch
        {
            ("Main Menu", "start") => menu.StartGame,
            ("Main Menu", "settings") => menu.OpenSetting,
            ("Main Menu", "mute") => () => menu.muteToggle.isOn = !menu.muteToggle.isOn,
            ("Main Menu", "quit") => menu.QuitGame,
            ("Setting", "volume") when words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out var volume) => () => setting.volumeSlider.value = volume,
            ("Setting", "back") => setting.Back,
            ("Gameplay", "rock" or "paper" or "scissors") when Playing => () => game.SelectSuit(Array.IndexOf(suits, words[0])),
            ("Gameplay", "pause") when !Covered => game.ShowPopup,
            ("Gameplay", "resume") when game.popupObj.activeSelf => game.HidePopup,
            ("Gameplay", "restart") when Covered => game.RestartGame,
            ("Gameplay", "menu") when Covered => game.Quit,
            _ => null
        };
        // Reached by an unknown word, a word of another scene, or a Gameplay word whose condition
        // is not met.
        if (click == null)
        {
            Console.WriteLine($"There is no \"{line.Trim()}\" on this screen.");
        }
        else
        {
            click();
        }
    }
}
