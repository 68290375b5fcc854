/*
 * Drives the menu scenes through scripted input passed to Type, then checks which holder objects
 * exist, the lines logged to Output, saved PlayerPrefs values and component state. Screen reports
 * which menu screen is showing, and Count counts log lines by prefix. Some tests call Engine.Reset
 * and then Host.Start to act as a second launch, so values saved in the first run must carry over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Joins the names that Find resolves, in this fixed order, so having two holders present gives
    /// a two-name string; each Equal check therefore also proves that no other screen is showing.
    /// </summary>
    private static string Screen() =>
        string.Join(" ", new[] { "MainMenuHolder", "OptionsHolder", "ChapterSelectHolder", "QuitHolder" }.Where(n => Find<Transform>(n) != null));

    /// <summary>
    /// Matching is by prefix on each line of Output, so a line that only starts with the given text
    /// counts too.
    /// </summary>
    private int Count(string start) => Output.Split('\n').Count(l => l.StartsWith(start));

    [Fact]
    public void MenuScreensSwitchAndQuitAfterDelay()
    {
        Assert.Equal("MainMenuHolder", Screen());
        Type("click PlayButton");
        Assert.Equal("ChapterSelectHolder", Screen());
        Type("click BackButton\nclick OptionsButton");
        Assert.Equal("OptionsHolder", Screen());
        Type("click BackButton");
        Assert.Equal("MainMenuHolder", Screen());
        // The quit sequence is expected to show its holder, mute the music and play its sound
        // within 2.4 s, but the engine quits only in the next 0.2 s, that is by 2.6 s in total.
        Type("click QuitButton\nwait 2.4");
        Assert.Equal("QuitHolder", Screen());
        Assert.Contains("mixer MusicVolume -60", Output);
        Assert.Contains("sound quitFart", Output);
        Assert.False(Engine.HasQuit);
        Type("wait 0.2");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void QuitRoutineRunsOnlyOnce()
    {
        var menu = Object.FindObjectOfType<MainMenuController>();
        // Calls the handler twice directly, skipping the UI, so a second click cannot start
        // another sound or quit.
        menu.QuitButtonClicked();
        menu.QuitButtonClicked();
        Type("wait 3");
        Assert.Equal(1, Count("sound quitFart"));
        Assert.Equal(1, Count("quit"));
    }

    [Fact]
    public void EscapeQuitsAtOnce()
    {
        // Escape must quit within one short step and skip the delayed sound sequence.
        Type("press escape\nwait 0.02");
        Assert.True(Engine.HasQuit);
        Assert.DoesNotContain("quitFart", Output);
    }

    [Fact]
    public void MenuOpensOnChapterSelectOnlyOnceWhenAsked()
    {
        // The flag is set only once, before two loads; the second load showing the main menu means
        // the first load used up the request.
        ChapterController.autoLoadChapterSelectFromMenu = true;
        Engine.LoadScene("Menu");
        Assert.Equal("ChapterSelectHolder", Screen());
        Engine.LoadScene("Menu");
        Assert.Equal("MainMenuHolder", Screen());
    }

    [Fact]
    public void VolumeSlidersSetMixerAndApplySavesForNextStart()
    {
        var names = new[] { "MasterVolume", "MusicVolume", "SFXVolume" };
        Type("click OptionsButton\nslide MasterVolumeSlider -4\nslide MusicVolumeSlider -5\nslide SFXVolumeSlider -6");
        // Sliding alone must not save: MusicVolume still holds its default of -20 until Apply is
        // clicked.
        Assert.Equal(2, Count("sound fart"));
        Assert.Equal(-20, PlayerPrefs.GetFloat("MusicVolume"));
        Type("click ApplyButton");
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1 and 2 this checks MasterVolume -4, MusicVolume -5 and SFXVolume -6,
            // each logged twice by this point.
            Assert.Equal(2, Count($"mixer {names[i]} {-i - 4}"));
        }
        ClearOutput();
        // Output is cleared first, so after the simulated restart each saved value must show up in
        // exactly one mixer line.
        Engine.Reset();
        Host.Start();
        Type("click OptionsButton");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(-i - 4, PlayerPrefs.GetFloat(names[i]));
            Assert.Equal(-i - 4, Find<Slider>(names[i] + "Slider").value);
            Assert.Equal(1, Count($"mixer {names[i]} {-i - 4}"));
        }
    }

    /// <summary>A second run with some keys saved keeps them and fills the rest; full reset restores all and relocks.</summary>
    [Fact]
    public void DefaultsFillOnlyMissingKeysAndFullResetRelocksChapters()
    {
        // Leaves only two keys saved, so the start that follows must keep those two and fill in
        // the rest.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("MasterVolume", -7);
        PlayerPrefs.SetInt("LastChapterUnlocked", 2);
        ChapterController.lastChapterUnlocked = 2;
        Engine.Reset();
        Host.Start();
        var menu = Object.FindObjectOfType<MainMenuController>();
        Assert.Equal(-7, PlayerPrefs.GetFloat("MasterVolume"));
        Assert.Equal(-20, PlayerPrefs.GetFloat("MusicVolume"));
        // With chapter 2 unlocked, all three panels show chapter sprites; after the full reset,
        // only the first one does.
        Assert.Equal("chapter1 chapter2 chapter3", string.Join(" ", menu.chapterPanels.Select(p => p.image.sprite.name)));
        Type("click OptionsButton\nclick FullResetButton");
        Assert.Equal(0, Find<Slider>("MasterVolumeSlider").value);
        Assert.Equal(0, PlayerPrefs.GetFloat("MasterVolume"));
        // The key is expected to remain, while the static unlock level drops to 0.
        Assert.True(PlayerPrefs.HasKey("LastChapterUnlocked"));
        Assert.Equal(0, ChapterController.lastChapterUnlocked);
        Assert.Equal("chapter1 locked locked", string.Join(" ", menu.chapterPanels.Select(p => p.image.sprite.name)));
    }

    [Fact]
    public void ChapterSelectShowsTitlesLocksGrowsOnHoverAndLoadsChapter()
    {
        // Hovering for 0.2 s should grow the panel past 1.4x, and leaving it should bring it back
        // to between 1x and 1.1x.
        Type("click PlayButton\nenter ChapterPanel1\nwait 0.2");
        var first = Find<ChapterPanel>("ChapterPanel1");
        var second = Find<ChapterPanel>("ChapterPanel2");
        Assert.Equal("Chapter 2", second.titleText.text);
        Assert.Equal("chapter1 locked", first.image.sprite.name + " " + second.image.sprite.name);
        Assert.Equal(Color.grey, second.image.color);
        Assert.True(first.transform.localScale.x > 1.4f);
        Type("exit ChapterPanel1\nwait 0.2");
        Assert.InRange(first.transform.localScale.x, 1f, 1.1f);
        Type("click ChapterPanel1\nwait 0.05");
        Assert.Contains("scene Chapter1", Output);
    }

    /// <summary>Panel 2 grows while unlocked, then once locked ignores exit; panel 3 ignores enter and click.</summary>
    [Fact]
    public void LockedPanelIgnoresClickEnterAndExit()
    {
        // Unlocking chapter 1 lets panel 2 grow; relocking it before the exit checks that a locked
        // panel ignores the exit and stays large.
        ChapterController.lastChapterUnlocked = 1;
        Type("click PlayButton\nenter ChapterPanel2\nwait 0.2");
        ChapterController.lastChapterUnlocked = 0;
        Type("exit ChapterPanel2\nenter ChapterPanel3\nclick ChapterPanel3\nwait 0.2");
        Assert.True(Find<ChapterPanel>("ChapterPanel2").transform.localScale.x > 1.4f);
        Assert.Equal(Vector3.one, Find<ChapterPanel>("ChapterPanel3").transform.localScale);
        Assert.DoesNotContain("scene TheEnd", Output);
    }

    [Fact]
    public void PerformanceToggleSwitchesLightsAndIconAndKeepsLaterScenesDark()
    {
        Type("click OptionsButton\nclick PerformanceButton");
        Assert.False(Find<Light>("Light").enabled);
        Assert.Equal("unchecked", Find<Image>("PerformanceButton").sprite.name);
        Type("click PerformanceButton");
        Assert.True(Find<Light>("Light").enabled);
        Assert.Equal("checked", Find<Image>("PerformanceButton").sprite.name);
        // The third click turns lights off again before the scene load, so Kiss must start dark
        // and the menu must show unchecked later.
        Type("click PerformanceButton");
        Engine.LoadScene("Kiss");
        Type("wait 0.05");
        Assert.False(Find<Light>("Light").enabled);
        Engine.LoadScene("Menu");
        Type("click OptionsButton\nwait 0.05");
        Assert.Equal("unchecked", Find<Image>("PerformanceButton").sprite.name);
    }

    [Fact]
    public void ButtonsSoundOnHoverAndClickAndHolderAppearsAfterTime()
    {
        Type("enter PlayButton\nclick OptionsButton");
        // Hover and click sounds are expected once each, at this fixed position.
        Assert.Equal(1, Count("sound hover at (0.00, 1.00, -10.00)"));
        Assert.Equal(1, Count("Enter"));
        Assert.Equal(1, Count("sound click at (0.00, 1.00, -10.00)"));
        // In TheEnd, ThanksText must be missing at 1.9 s and selected by 2.1 s, with the
        // AppearAfterTime component disabled afterwards.
        Engine.LoadScene("TheEnd");
        Type("wait 1.9");
        Assert.Null(Find<Transform>("ThanksText"));
        Type("wait 0.2");
        Assert.Equal("ThanksText", EventSystem.current.currentSelectedGameObject.name);
        Assert.False(Find<AppearAfterTime>("AppearAfterTime").enabled);
    }
}
