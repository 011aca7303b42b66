// The start's scene 0, the main menu, as a scene file would build it: the menu canvas, the Confirm
// dialog, the loading screen, the settings canvas (music and graphics tabs, hover help) and the
// music. Objects, names, tags and serialized fields as the scripts look them up; no game logic.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MainMenu()
    {
        // The music: InitAudioLoad applies the saved settings to it at start.
        Kit.Add<InitAudioLoad>(Kit.Obj("Music").AddComponent<AudioSource>().gameObject);

        // The loading screen, inactive until Play: SceneLoading loads the world when it wakes.
        Canvas loading = Kit.Canvas("LoadingCanvas", active: false);
        Image bar = Kit.Image("LoadingBar", loading.gameObject, "FillWhiteRectangle");
        Kit.Add<SceneLoading>(loading.gameObject, ("sceneID", 1), ("loadingtImg", bar),
            ("progressText", Kit.Text("ProgressText", loading.gameObject, "0%")));

        // The menu canvas: Play (Continue), the new-game button, Settings, Quit; labels coloured on hover.
        Canvas menu = Kit.Canvas("MenuCanvas");
        Canvas settings = Kit.Canvas("SettingsCanvas", active: false);
        MenuButtonGame game = Kit.Add<MenuButtonGame>(menu.gameObject, ("LoadSceneCanvas", loading));
        ClickSetting click = Kit.Add<ClickSetting>(menu.gameObject, ("game", menu), ("settings", settings));
        TextMeshProUGUI play = Label("PlayText", Kit.Button("Play", menu.gameObject, () => game.Play()), "Играть");
        Button playNew = Kit.Button("NewGame", menu.gameObject, () => game.Confirm(true));
        Label("NewGameText", playNew, "Новая игра");
        Label("SettingsText", Kit.Button("Settings", menu.gameObject, () => click.OpenSettings()), "Настройки");
        Label("QuitText", Kit.Button("Quit", menu.gameObject, () => game.Quit()), "Выход");
        Kit.Add<LoadingMenu>(menu.gameObject, ("txtPlay", play), ("buttonPlayNew", playNew.transform));

        // The Confirm dialog: found by its tag, shown and hidden through its Canvas.enabled.
        Canvas confirm = Kit.Canvas("ConfirmCanvas", tag: "Confirm");
        confirm.enabled = false;
        Kit.Text("ConfirmText", confirm.gameObject, "Начать новую игру? Сохранения будут удалены.");
        Label("ConfirmYesText", Kit.Button("ConfirmYes", confirm.gameObject, () => game.RestartGame()), "Да");
        Label("ConfirmNoText", Kit.Button("ConfirmNo", confirm.gameObject, () => game.Confirm(false)), "Нет");

        // The settings canvas: Back, the tabs (sibling order = page order) and their pages.
        GameObject s = settings.gameObject;
        Label("BackText", Kit.Button("Back", s, () => click.CloseSettings()), "Назад");
        GameObject tabs = Kit.Obj("Tabs", s);
        GameObject musicPage = Kit.Obj("MusicPage", s), graphicsPage = Kit.Obj("GraphicsPage", s);
        TabGroup group = Kit.Add<TabGroup>(tabs, ("tabButtons", new List<TabButton>()), ("tabIdle", Kit.Sprite("TabIdle")),
            ("tabHover", Kit.Sprite("TabHover")), ("tabActive", Kit.Sprite("TabActive")),
            ("pageSettings", new List<GameObject> { musicPage, graphicsPage }));
        foreach (var (name, text) in new[] { ("MusicTab", "Музыка"), ("GraphicsTab", "Графика") })
        {
            Image tab = Kit.Image(name, tabs, "TabIdle");
            Kit.Add<TabButton>(tab.gameObject, ("tabGroup", group));
            Kit.Text(name + "Text", tab.gameObject, text);
        }

        // Music page: four sliders and labels, each reset, save, restore all. VolumeValue and its
        // AudioSource live on an always active object, so the saved values apply at start.
        Slider volume = Slide("VolumeSlider", musicPage, 0, 1), pitch = Slide("PitchSlider", musicPage, 0, 3);
        Slider stereo = Slide("StereoSlider", musicPage, -1, 1), blend = Slide("BlendSlider", musicPage, 0, 1);
        GameObject sound = Kit.Obj("MenuSound");
        sound.AddComponent<AudioSource>();
        VolumeValue vv = Kit.Add<VolumeValue>(sound, ("sliderVolume", volume), ("sliderPitch", pitch),
            ("sliderStereo", stereo), ("sliderBlend", blend),
            ("textMusicVolume", Kit.Text("VolumeText", musicPage)), ("textMusicPitch", Kit.Text("PitchText", musicPage)),
            ("textMusicStereo", Kit.Text("StereoText", musicPage)), ("textMusicBlend", Kit.Text("BlendText", musicPage)));
        volume.onValueChanged.AddListener(vv.SetVolume);
        pitch.onValueChanged.AddListener(vv.SetPitch);
        stereo.onValueChanged.AddListener(vv.SetStereo);
        blend.onValueChanged.AddListener(vv.SetBlend);
        Kit.Button("ResetVolume", musicPage, () => vv.ResetVolume());
        Kit.Button("ResetPitch", musicPage, () => vv.ResetPitch());
        Kit.Button("ResetStereo", musicPage, () => vv.ResetStereo());
        Kit.Button("ResetBlend", musicPage, () => vv.ResetBlend());
        Label("SaveMusicText", Kit.Button("SaveMusic", musicPage, () => vv.SaveVolume()), "Сохранить");
        Button restoreButton = Kit.Button("RestoreMusic", musicPage, null);
        ClickRestore restore = Kit.Add<ClickRestore>(restoreButton.gameObject, ("volume", vv));
        restoreButton.onClick.AddListener(restore.Restore);
        Label("RestoreMusicText", restoreButton, "По умолчанию");

        // Graphics page: resolution and quality dropdowns, fullscreen toggle, save; GraphicGame on an
        // always active object restores the saved settings at start. Hover help on the quality icon.
        var resolution = Kit.Add<Dropdown>(Kit.Obj("ResolutionDropdown", graphicsPage));
        var quality = Kit.Add<Dropdown>(Kit.Obj("QualityDropdown", graphicsPage));
        quality.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        var full = Kit.Add<Toggle>(Kit.Obj("FullScreenToggle", graphicsPage), ("on", true));
        GraphicGame graphics = Kit.Add<GraphicGame>(Kit.Obj("Graphics"), ("resolutionDropdown", resolution), ("qualityDropdown", quality));
        resolution.onValueChanged.AddListener(graphics.SetResolution);
        quality.onValueChanged.AddListener(graphics.SetQuality);
        full.onValueChanged.AddListener(graphics.SetFullScreen);
        Label("SaveGraphicsText", Kit.Button("SaveGraphics", graphicsPage, () => graphics.SaveGraphics()), "Сохранить");
        Canvas help = Kit.Canvas("HelpCanvas", graphicsPage, active: false);
        Kit.Text("HelpText", help.gameObject, "Качество графики: чем выше, тем красивее и медленнее.");
        Kit.Add<MouseEnterAndExit>(Kit.Image("QualityHelp", graphicsPage, "Help").gameObject,
            ("onPointerEnter", new UnityEvent()), ("onPointerExit", new UnityEvent()), ("canvasSpecificHelp", help));
    }

    /// <summary>A button's label, coloured while the mouse is over it.</summary>
    private static TextMeshProUGUI Label(string name, Button button, string text)
    {
        TextMeshProUGUI label = Kit.Text(name, button.gameObject, text);
        label.gameObject.AddComponent<MouseOverColor>();
        return label;
    }

    private static Slider Slide(string name, GameObject parent, float min, float max) =>
        Kit.Add<Slider>(Kit.Obj(name, parent), ("minValue", min), ("maxValue", max));
}
