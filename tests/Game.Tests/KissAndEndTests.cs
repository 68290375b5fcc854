/*
 * Tests the kiss scene and the end screen by driving the game with typed commands and reading the
 * printed scene and sound lines. Chapter progress is set through ChapterController's static field
 * before the scene is reached; one test enters through the menu's chapter panels, the others load
 * Kiss directly. Output is cleared before the step whose result is checked, so a found scene line
 * must come from that step.
 */
using UnityEngine;
using Xunit;

public class KissAndEndTests : GameTest
{
    [Fact]
    public void KissPromptsThenClickPullsHeadsWithHeartsAndContinuesToChapterSelect()
    {
        // Raised after the host has started but before the chapter panel is clicked.
        ChapterController.lastChapterUnlocked = 2;
        Type("click PlayButton\nclick ChapterPanel2\nwait 4.1");
        var kiss = Object.FindObjectOfType<KissScreen>();
        // The prompt is hidden at 4.1 s and shown by 4.4 s; the camera must then be exactly at (0,
        // 1.43, -5.6).
        Assert.False(kiss.pressToKiss.activeSelf);
        Type("wait 0.3");
        Assert.True(kiss.pressToKiss.activeSelf);
        Assert.Equal(new Vector3(0, 1.43f, -5.6f), Camera.main.transform.position);
        // A click shows the smooch text and hides the prompt; the hearts emit only 0.85 s later,
        // once the heads are within 1 of each other.
        Type("press leftButton\nwait 0.05\nrelease leftButton");
        Assert.True(kiss.smoochText.activeSelf && !kiss.pressToKiss.activeSelf);
        Assert.False(kiss.hearts.emission.enabled);
        Type("wait 0.85");
        Assert.True(Vector3.Distance(kiss.maryJaneHead.position, kiss.poopyHead.position) < 1);
        Assert.True(kiss.hearts.gameObject.activeSelf && kiss.hearts.emission.enabled);
        ClearOutput();
        Type("wait 1.2\npress space\nwait 0.05");
        Assert.Contains("scene Menu", Output);
        Assert.NotNull(Find<Transform>("ChapterSelectHolder"));
    }

    [Fact]
    public void KissIgnoresInputFor2SecondsThenGoesToTheEndPastChapter2()
    {
        Engine.LoadScene("Kiss");
        ChapterController.lastChapterUnlocked = 3;
        // A right press 1.85 s after the kiss click is ignored; the press at 2.1 s leads to
        // TheEnd, as chapter 3 is unlocked.
        Type("wait 4.5\npress leftButton\nwait 0.05\nrelease leftButton\nwait 1.8\npress rightButton\nwait 0.05\nrelease rightButton");
        Assert.DoesNotContain("scene TheEnd", Output);
        Type("wait 0.2\npress rightButton\nwait 0.05");
        Assert.Contains("scene TheEnd", Output);
    }

    [Fact]
    public void KisserExtendsShortStrandAtStart()
    {
        Engine.LoadScene("Kiss");
        // At 0.02 s the waist is held kinematic; by 0.5 s the strand is 2 to 4 long, it does not
        // grow over the next second, and the waist is then free.
        Type("wait 0.02");
        var waist = Find<Rigidbody>("Waist");
        Assert.True(waist.isKinematic);
        Type("wait 0.5");
        var spawner = Object.FindObjectOfType<PoopSpawner>();
        var length = spawner.CurrentLength;
        Assert.InRange(length, 2, 4);
        Type("wait 1");
        Assert.Equal(length, spawner.CurrentLength);
        Assert.False(waist.isKinematic);
        Assert.Contains("sound poop", Output);
    }

    /// <summary>The flag is set by hand to see the end screen clear it.</summary>
    [Fact]
    public void TheEndReturnsToMainMenuOnAnyKey()
    {
        ChapterController.lastChapterUnlocked = 2;
        Type("click PlayButton\nclick ChapterPanel3\nwait 0.5");
        ClearOutput();
        // Set only after the end screen is up and the output cleared; any key must still lead to
        // the main menu holder.
        ChapterController.autoLoadChapterSelectFromMenu = true;
        Type("press a\nwait 0.05");
        Assert.Contains("scene Menu", Output);
        Assert.NotNull(Find<Transform>("MainMenuHolder"));
    }
}
