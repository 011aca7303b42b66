/*
 * Plays the main menu scene through Game.Do commands (frame steps, clicks, hovers, slider, toggle
 * and dropdown sets), then checks shown objects, texts and engine state. Saves are files under
 * Game.DataPath named by BinarySerializer's names plus END_PATH. Host.Start starts the menu again,
 * so values saved or files deleted in one run are read at the next start. The tests that put save
 * files in place before the menu starts call Game.Start(false) and then Host.Start.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 0, the main menu, played through the example's scene and typed commands.</summary>
public class MainMenuTests
{
    /// <summary>
    /// Builds the same path the serializer reads and writes, so the test can create or check a save
    /// directly.
    /// </summary>
    private static string Save(string name) => Path.Combine(Game.DataPath, name + BinarySerializer.END_PATH);
    private static T C<T>(string name) => Game.Find(name).GetComponent<T>();
    private static string Text(string name) => C<TextMeshProUGUI>(name).text;
    private static float Value(string name) => C<Slider>(name).value;
    /// <summary>
    /// GameObject.Find returns only active objects, so this reports whether an object is currently
    /// shown.
    /// </summary>
    private static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void PlayShowsTheLoadingScreenThatLoadsTheWorld_APlayerSaveOffersContinueAndNewGame()
    {
        Game.Start();
        // One frame lets the menu run its start-up before labels and screens are read.
        Game.Do("frames 1");
        Assert.Equal("Играть", Text("PlayText"));
        Assert.False(Shown("NewGame"));
        Assert.False(Shown("LoadingCanvas"));
        Game.Do("click Play");
        Assert.True(Shown("LoadingCanvas"));
        Game.Do("frames 10");
        // After the click, ten frames are enough for the loading screen to bring up scene 1.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // An empty player save is enough: after a restart, the file's presence alone switches the
        // play label and shows NewGame.
        File.WriteAllText(Save(BinarySerializer.PLAYER_SERIALIZED), "");
        Host.Start();
        Game.Do("frames 1");
        Assert.Equal("Продолжить", Text("PlayText"));
        Assert.True(Shown("NewGame"));
    }

    [Fact]
    public void NewGameAsksThroughConfirm_ThenDeletesEverySaveAndLoads()
    {
        Game.Start(false);
        // Creates every save named in serializedList so both the keep and the delete can be
        // checked on each one.
        foreach (string save in BinarySerializer.serializedList) File.WriteAllText(Save(save), "");
        Host.Start();
        Game.Do("frames 1");
        Canvas confirm = GameObject.FindGameObjectWithTag("Confirm").GetComponent<Canvas>();
        Assert.False(confirm.enabled);
        Game.Do("click NewGame");
        Assert.True(confirm.enabled);
        // Declining closes the dialog without deleting any save.
        Game.Do("click ConfirmNo");
        Assert.False(confirm.enabled);
        Assert.All(BinarySerializer.serializedList, save => Assert.True(File.Exists(Save(save))));

        // Confirming deletes every save and starts the loading screen.
        Game.Do("click NewGame", "click ConfirmYes");
        Assert.All(BinarySerializer.serializedList, save => Assert.False(File.Exists(Save(save))));
        Assert.True(Shown("LoadingCanvas"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Game.Start();
        Game.Do("frames 1", "click Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MusicSettings_LabelsResetSaveAppliedAtStartAndRestore()
    {
        Game.Start();
        // Labels per slider value: volume 0.5 shows "100%", pitch 2 shows "2%", stereo -1 shows
        // "L" and blend 1 shows "3D".
        Game.Do("frames 1", "click Settings", "set VolumeSlider 0.5", "set PitchSlider 2", "set StereoSlider -1", "set BlendSlider 1");
        Assert.Equal(new[] { "100%", "2%", "L", "3D" },
            new[] { Text("VolumeText"), Text("PitchText"), Text("StereoText"), Text("BlendText") });
        // Reset only touches pitch, setting it back to 1 before the save.
        Game.Do("click ResetPitch");
        Assert.Equal(1f, Value("PitchSlider"));
        Assert.Equal("1%", Text("PitchText"));
        Game.Do("click SaveMusic");

        // After a restart both audio sources start with the saved values, with pitch 1 because the
        // reset came before the save.
        Host.Start();
        Game.Do("frames 1");
        foreach (string source in new[] { "Music", "MenuSound" })
        {
            AudioSource audio = C<AudioSource>(source);
            Assert.Equal((0.5f, 1f, -1f, 1f), (audio.volume, audio.pitch, audio.panStereo, audio.spatialBlend));
        }
        Game.Do("click Settings");
        Assert.Equal(0.5f, Value("VolumeSlider"));
        Assert.Equal("100%", Text("VolumeText"));
        Assert.Equal("L", Text("StereoText"));

        // Restore sets the sliders to 0.15, 1, 0 and 0 and applies the volume to the menu sound at
        // once. It also replaces the saved values, since the music starts at 0.15 after the next
        // restart.
        Game.Do("click RestoreMusic");
        Assert.Equal((0.15f, 1f, 0f, 0f), (Value("VolumeSlider"), Value("PitchSlider"), Value("StereoSlider"), Value("BlendSlider")));
        Assert.Equal(0.15f, C<AudioSource>("MenuSound").volume);
        Host.Start();
        Game.Do("frames 1");
        Assert.Equal(0.15f, C<AudioSource>("Music").volume);
    }

    [Fact]
    public void GraphicsSettings_SavedResolutionQualityAndFullscreenComeBackAtStart()
    {
        Game.Start();
        Game.Do("frames 1");
        // With no graphics save, the quality level at start is 2.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // Resolution option 1 is expected to be 1600 wide; saving applies the resolution at once.
        Game.Do("click Settings", "click GraphicsTab", "set ResolutionDropdown 1", "set QualityDropdown 4",
            "set FullScreenToggle false", "click SaveGraphics");
        Assert.Equal(1600, Screen.currentResolution.width);

        Host.Start();
        Game.Do("frames 1");
        Assert.Equal((1600, 900), (Screen.currentResolution.width, Screen.currentResolution.height));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        Game.Do("click Settings", "click GraphicsTab");
        // Reopening the tab shows the dropdowns set from the saved indices, not the defaults.
        Assert.Equal((1, 4), (C<Dropdown>("ResolutionDropdown").value, C<Dropdown>("QualityDropdown").value));
    }

    [Fact]
    public void SettingsScreen_OpenCloseTabsPagesHoverHelpAndColour()
    {
        Game.Start();
        Game.Do("frames 1", "click Settings");
        // Opening settings hides the menu canvas and shows the music page first.
        Assert.False(Shown("MenuCanvas"));
        Assert.True(Shown("MusicPage"));
        Assert.False(Shown("GraphicsPage"));
        Assert.Equal("TabActive", C<Image>("MusicTab").sprite.name);
        // Tab sprites: TabActive for the open tab, TabHover on hover, and TabIdle again on leave
        // for a tab that isn't open.
        Game.Do("hover GraphicsTab");
        Assert.Equal("TabHover", C<Image>("GraphicsTab").sprite.name);
        Game.Do("leave GraphicsTab");
        Assert.Equal("TabIdle", C<Image>("GraphicsTab").sprite.name);

        Game.Do("click GraphicsTab");
        Assert.True(Shown("GraphicsPage"));
        Assert.False(Shown("MusicPage"));
        Assert.Equal(("TabIdle", "TabActive"), (C<Image>("MusicTab").sprite.name, C<Image>("GraphicsTab").sprite.name));
        // The help canvas is shown only while the pointer is over the help icon.
        Game.Do("hover QualityHelp");
        Assert.True(Shown("HelpCanvas"));
        Game.Do("leave QualityHelp");
        Assert.False(Shown("HelpCanvas"));

        Game.Do("click Back");
        Assert.True(Shown("MenuCanvas"));
        Assert.False(Shown("SettingsCanvas"));
        Game.Do("hover PlayText");
        // Hovering menu text switches it to this colour, and leaving restores white.
        Assert.Equal((Color)new Color32(78, 181, 243, 255), C<TextMeshProUGUI>("PlayText").color);
        Game.Do("leave PlayText");
        Assert.Equal(Color.white, C<TextMeshProUGUI>("PlayText").color);
    }
}
