using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The menu: main, options, chapter select and quit screens, with the volume and light settings.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        View(new Vector3(0, 1, -10));
        // Host builds its pointer events from EventSystem.current, so the menu needs this object.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Lamp();
        new GameObject("AudioController").AddComponent<AudioController>()._gameMixer = new AudioMixer { name = "GameMixer" };
        var menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
        menu.shortFarts = Kit.Bank("fart1", "fart2");
        menu.quitFart = Kit.Bank("quitFart");
        var canvas = new GameObject("Canvas").transform;

        // Only the main holder starts active. Host finds only active objects, so the two
        // BackButtons never clash while a single holder is shown.
        var main = Holder("MainMenuHolder", canvas, true);
        Text("Title", main, 3, "Title").AddComponent<LerpScale>();
        Button("PlayButton", main, 1, menu.PlayButtonClicked).AddComponent<HoverButton>();
        Button("OptionsButton", main, 0, menu.OptionsButtonClicked);
        Button("QuitButton", main, -1, menu.QuitButtonClicked);

        var options = Holder("OptionsHolder", canvas, false);
        menu.Set("_masterVolumeSlider", Slider("MasterVolumeSlider", options, 3, menu.OnMasterVolumeSliderChanged));
        menu.Set("_musicVolumeSlider", Slider("MusicVolumeSlider", options, 2, menu.OnMusicVolumeSliderChanged));
        menu.Set("_sfxVolumeSlider", Slider("SFXVolumeSlider", options, 1, menu.OnSFXVolumeSliderChanged));
        Button("ApplyButton", options, 0, menu.ApplyClicked);
        Button("FullResetButton", options, -1, menu.FullReset);
        // This is built with a null action, which the toggle's SetPerformance replaces below. That
        // replacement must come after Button, which writes its own entry.
        var performance = Button("PerformanceButton", options, -2, null);
        var toggle = performance.AddComponent<DisableLightForBetterPerformance>().Set("_checkedIcon", Kit.Sprite("checked"))
            .Set("_uncheckedIcon", Kit.Sprite("unchecked")).Set("_buttonImage", performance.GetComponent<Image>());
        Host.Bindings[performance] = toggle.SetPerformance;
        Button("BackButton", options, -3, menu.BackButtonClicked);

        var chapters = Holder("ChapterSelectHolder", canvas, false);
        menu.chapterPanels = new[] { Panel(0, "Chapter1", chapters), Panel(1, "Kiss", chapters), Panel(2, "TheEnd", chapters) };
        Button("BackButton", chapters, -3, menu.BackButtonClicked);

        var quit = Holder("QuitHolder", canvas, false);
        Text("QuitText", quit, 0, "Bye");
        menu.mainMenuHolder = main.gameObject;
        menu.optionsHolder = options.gameObject;
        menu.chapterSelectHolder = chapters.gameObject;
        menu.quitHolder = quit.gameObject;
    }

    public static Camera View(Vector3 position)
    {
        var camera = Kit.Make("Main Camera", null, position).AddComponent<Camera>();
        // Tagged so that Camera.main finds it.
        camera.tag = "MainCamera";
        return camera;
    }

    public static void Lamp()
    {
        var lamp = Kit.Make("Light", null, new Vector3(0, 5, -3));
        lamp.AddComponent<Light>();
        lamp.AddComponent<DisableLightForBetterPerformance>();
    }

    private static Transform Holder(string name, Transform parent, bool active)
    {
        var holder = Kit.Make(name, parent, Vector3.zero);
        holder.SetActive(active);
        return holder.transform;
    }

    private static GameObject Text(string name, Transform parent, float y, string text)
    {
        var go = Kit.Make(name, parent, Vector3.zero);
        // The y position is local, relative to the holder.
        go.transform.localPosition = new Vector3(0, y, 0);
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    private static GameObject Button(string name, Transform parent, float y, System.Action onClick)
    {
        // The button's label is its own name.
        var go = Text(name, parent, y, name);
        go.AddComponent<Image>();
        var audio = go.AddComponent<ButtonAudio>();
        audio.onPointerOver = Kit.Bank("hover");
        audio.onPointerClick = Kit.Bank("click");
        // Host runs this action after a click; a later write for the same object replaces it.
        Host.Bindings[go] = onClick;
        return go;
    }

    private static Slider Slider(string name, Transform parent, float y, System.Action onChange)
    {
        var go = Kit.Make(name, parent, new Vector3(0, y, 0));
        // Host runs this action after "slide" has set the slider's value.
        Host.Bindings[go] = onChange;
        return go.AddComponent<Slider>();
    }

    private static ChapterPanel Panel(int index, string scene, Transform parent)
    {
        // Panels sit at x -4, 0 and 4 (index × 4 − 4). Names and sprites count from 1 (index + 1).
        var go = Kit.Make("ChapterPanel" + (index + 1), parent, new Vector3(index * 4 - 4, 0, 0));
        var panel = go.AddComponent<ChapterPanel>();
        panel.levelIndex = index;
        panel.sceneReference = new SceneReference { sceneName = scene };
        panel.image = go.AddComponent<Image>();
        panel.image.sprite = Kit.Sprite("chapter" + (index + 1));
        panel.lockedSprite = Kit.Sprite("locked");
        panel.titleText = Text("ChapterTitle", go.transform, -1, "").GetComponent<TextMeshProUGUI>();
        return panel;
    }
}
