/*
 * Checks the gameplay chapters end to end. Each test opens a chapter, drives it with the command
 * words Program.Execute takes (touching triggers, pressing and releasing the work button, walking
 * and waiting in 60-per-second frames), then asserts on the objects Scenes.GameplayScene builds,
 * on Time.timeScale, PlayerPrefs and printed lines. Task's hold of 2.1 seconds is longer than the
 * 2 seconds the work bar needs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChapterTests : GameTest
{
    /// <summary>Touches the trigger, then holds the work button until the bar is full.</summary>
    static void Task(string trigger, string toucher = "Player") =>
        Run($"touch {toucher} {trigger}", "wait 0.05", "send WorkButton OnPointerDown", "wait 2.1");

    static void AssertArrowTurnedTo(string trigger)
    {
        var arrow = Find("Arrow").transform;
        // The stub's LookAt stores the raw vector from arrow to target, so this compares that
        // difference exactly.
        Assert.Equal(Find(trigger).transform.position - arrow.position, arrow.localRotation.forward);
    }

    [Fact]
    public void ChapterStartSetsTheChosenChapterUp()
    {
        var player = Chapter(1);
        var instruction = Get<Text>("Instruction");
        Assert.Equal(0, Time.timeScale);
        Assert.True(player.Tutorial.activeSelf);
        Assert.Equal("PlayerTexture0", player.playerMat.mainTexture.name);
        Run("wait 1");
        Assert.Equal("G", instruction.text);
        Run("send Player HideTutorial", "wait 0.5");
        Assert.False(player.Tutorial.activeSelf);
        Assert.StartsWith("Get ready for", instruction.text);
        // 'Get ready for' is 13 characters, so the bounds allow one to eight more after it.
        Assert.InRange(instruction.text.Length, 14, 21);

        player = Chapter(4);
        Assert.Equal(new Vector3(0, 0, 0), player.transform.position);
        // Chapter 4 gives the friend BoyPositions[3], (302, 0, 0), while the player stays at the
        // origin.
        Assert.Equal(new Vector3(302, 0, 0), player.Boy.transform.position);
        Assert.Equal("PlayerTexture1", player.playerMat.mainTexture.name);
        Assert.Null(Find("Chapter1"));
        // Only the first trigger and the Finish child stay active; Work4b and Work4c are hidden.
        Assert.Equal(new[] { "Work4a", "Finish4" }, ActiveChildren("Chapter4"));
        AssertArrowTurnedTo("Work4a");
        Assert.Equal("ButtonImage3", player.WorkButton.GetComponent<Image>().sprite.name);
        Assert.False(player.JoyStick.activeSelf || player.PlayerCam.activeSelf);
        Assert.True(player.RCCCam.activeSelf && player.RccButtons.activeSelf);
        Assert.Equal(player.CarObj.transform, Get<MapCanvasController>("MiniMap").playerTransform);
    }

    [Fact]
    public void TaskFillsTheBarWhileTheButtonIsHeldThenShowsTheNextTrigger()
    {
        var player = Chapter(5);
        var fill = player.FillImage.GetComponent<Image>();
        // Touching something other than the chapter's trigger leaves the work button hidden.
        Run("touch Player Car");
        Assert.False(player.WorkButton.activeSelf);
        Run("touch Player Work5a");
        Assert.True(player.WorkButton.activeSelf);
        Assert.False(player.JoyStick.activeSelf);

        Run("send WorkButton OnPointerDown", "wait 1");
        Assert.True(Get<Animator>("Player").bools["IsWorking5a"]);
        Assert.Null(Find("Work5a"));
        Run("send WorkButton OnPointerUp", "wait 1");
        // One second of holding fills half the bar, and releasing keeps it there, so the bar takes
        // 2 seconds; this is compared to two decimal places.
        Assert.Equal(0.5f, fill.fillAmount, 2);

        // 1.1 more seconds on top of 0.5 passes a full bar, which resets to 0 and hides the button
        // and the bar.
        Run("send WorkButton OnPointerDown", "wait 1.1");
        Assert.False(player.WorkButton.activeSelf || player.FillImage.activeSelf);
        Assert.Equal(0, fill.fillAmount);
        Assert.Equal("PlayerTexture2", player.playerMat.mainTexture.name);
        Assert.Equal(new[] { "Work5b", "Finish5" }, ActiveChildren("Chapter5"));
        AssertArrowTurnedTo("Work5b");
    }

    [Fact]
    public void CarStopsAtTheShownTriggerAndTheWorkButtonShowsOnTheNextFrame()
    {
        var player = Chapter(8);
        Run("touch Car Work8a");
        Assert.True(player.CarObj.GetComponent<Rigidbody>().isKinematic);
        Assert.False(player.WorkButton.activeSelf);
        // 0.02 seconds rounds to a single frame, so the button appears on the very next frame
        // after the car stops.
        Run("wait 0.02");
        Assert.True(player.WorkButton.activeSelf);
        Assert.Null(Find("Work8a"));
    }

    [Fact]
    public void ChapterTwoHonksForTheFriendWhoWalksToTheCarThenDrivesOn()
    {
        var player = Chapter(2);
        Run("touch Car Work2a", "wait 0.05", "send WorkButton OnPointerDown", "wait 0.5");
        Assert.True(player.hornSound.isPlaying);
        Run("send WorkButton OnPointerUp", "wait 0.05");
        Assert.False(player.hornSound.isPlaying);

        // With 0.5 seconds already held, 1.6 more completes the 2-second task.
        Run("send WorkButton OnPointerDown", "wait 1.6");
        var boy = player.Boy.transform.position;
        Assert.True(player.boyAnimator.bools["Walk"] && Find("BoyItem").activeSelf);
        Assert.Equal("ButtonImage2", player.WorkButton.GetComponent<Image>().sprite.name);
        Run("wait 1");
        // The friend's agent moves straight toward its destination, so ending closer to the car
        // after one second shows it heading there.
        Assert.True(Vector3.Distance(player.Boy.transform.position, player.CarObj.transform.position) < Vector3.Distance(boy, player.CarObj.transform.position));
        Assert.True(player.Boy.activeSelf);
        Run("wait 1.5");
        Assert.False(player.Boy.activeSelf || player.JoyStick.activeSelf || player.CarObj.GetComponent<Rigidbody>().isKinematic);
        Assert.True(player.RCCCam.activeSelf);
    }

    [Fact]
    public void ChapterThreeFriendFollowsWhileThePlayerWalksForwardAfterTheFirstTask()
    {
        var player = Chapter(3);
        Run("walk 1", "wait 0.5");
        // Chapter 3 places the friend at BoyPositions[2], (202, 0, 0), and walking alone does not
        // move it before the first task.
        Assert.Equal(new Vector3(202, 0, 0), player.Boy.transform.position);
        Task("Work3a");
        Run("wait 1");
        Assert.Equal(new Vector3(199, 0, -2), player.Boy.transform.position);
        Assert.True(player.boyAnimator.bools["Walk"]);
        Run("walk 0", "wait 0.05");
        Assert.False(player.boyAnimator.bools["Walk"]);
    }

    [Fact]
    public void ChapterFourLeavesTheCarThenCarriesTheGiftAndEndsAtTheThirdTrigger()
    {
        var player = Chapter(4);
        var gift = player.transform.Find("level4").gameObject;
        Task("Work4a", "Car");
        Assert.Equal(player.transform, Get<MapCanvasController>("MiniMap").playerTransform);
        // Leaving the car puts the player at PlayerPositions[3], (300, 0, 0).
        Assert.Equal(new Vector3(300, 0, 0), player.transform.position);
        Assert.True(player.JoyStick.activeSelf && player.PlayerCam.activeSelf);
        Assert.False(player.RCCCam.activeSelf || player.RccButtons.activeSelf || gift.activeSelf);
        Assert.Equal("ButtonImage0", player.WorkButton.GetComponent<Image>().sprite.name);

        Task("Work4b");
        Assert.True(gift.activeSelf && Get<Animator>("Player").bools["IsCarrying"]);
        Assert.False(player.LevelCompletePanel.activeSelf);
        Run("touch Player Work4c");
        Assert.True(player.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void ChapterSixLeavesTheCarCarryingTheGift()
    {
        var player = Chapter(6);
        Task("Work6a", "Car");
        Assert.True(player.transform.Find("level6").gameObject.activeSelf);
        Assert.Equal(player.transform, Get<MapCanvasController>("MiniMap").playerTransform);
        Assert.Equal(new Vector3(500, 0, 0), player.transform.position);
        Assert.True(player.JoyStick.activeSelf && !player.RCCCam.activeSelf);
    }

    [Fact]
    public void LastTriggerCompletesTheChapterAndOpensTheNextLevelUnlessReplayed()
    {
        var player = Chapter(1);
        Run("send Player HideTutorial");
        Task("Work1a");
        // Lines is read here so that the check below sees only what completing the chapter prints.
        Lines();
        Run("touch Player Work1b");
        Assert.True(player.LevelCompletePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Completing chapter 1 leaves OpenLevels at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenLevels"));
        Assert.Equal(new[] { "ad shown", "event Level-Open Level-Number 1" }, Lines());

        // An OpenLevels value already past this chapter stays at 3 when chapter 1 is completed
        // again.
        PlayerPrefs.SetInt("OpenLevels", 3);
        Chapter(1);
        Run("send Player HideTutorial");
        Task("Work1a");
        Run("touch Player Work1b");
        Assert.Equal(3, PlayerPrefs.GetInt("OpenLevels"));
    }

    [Fact]
    public void ChapterTwoEndsWithItsSecondTaskAsTimeSlows()
    {
        var player = Chapter(2);
        Task("Work2a", "Car");
        // 2.5 seconds matches how long the chapter 2 test above waits after the first task before
        // the car drives on.
        Run("wait 2.5");
        Task("Work2b", "Car");
        // Time slows below 1 after the last task, and the panel stops it at 0 two seconds later.
        Assert.InRange(Time.timeScale, 0.5f, 0.99f);
        Assert.False(player.LevelCompletePanel.activeSelf);
        Run("wait 2");
        Assert.True(player.LevelCompletePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ChapterNineEndsWithTheFriendKneelingAndThePanelSixSecondsLater()
    {
        var player = Chapter(9);
        Task("Work9a");
        Run("touch Player Work9b");
        Assert.True(player.Hearts.activeSelf && Find("BoyItem").activeSelf && player.boyAnimator.bools["Kneel"]);
        Assert.False(player.WorkButton.activeSelf);
        // 5.9 seconds is 354 frames and 0.2 more is 12, so the panel appears between about 5.9 and
        // 6.1 seconds after the last touch.
        Run("wait 5.9");
        Assert.False(player.LevelCompletePanel.activeSelf);
        Run("wait 0.2");
        Assert.True(player.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void ClockCountsDownThenFailsTheLevelOnce()
    {
        var player = Chapter(3);
        Run("wait 9.6");
        // After 9.6 seconds of a 75-second clock, 65.4 seconds remain, shown as minutes and whole
        // seconds: 01:05.
        Assert.Equal("01:05", Get<Text>("TimeText").text);
        Assert.Equal(65.4f / 75, Get<Image>("ClockFill").fillAmount, 2);
        // 66 more seconds runs past 75 in all, and the single ad and event show that the failure
        // is reported once.
        Run("wait 66");
        Assert.True(player.LevelFailPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "ad shown", "event Level-Fail Level-Number 0" }, Lines());
    }

    [Fact]
    public void PanelButtonsPauseResumeAndMoveBetweenChapters()
    {
        var player = Chapter(3);
        Run("send Player Pause");
        Assert.True(player.PausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("send Player Resume");
        Assert.False(player.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // LoadLevel takes effect only at the end of a frame, so each scene change needs a wait
        // before checking.
        Run("send Player Next", "wait 0.05");
        // Next from chapter 3 selects chapter 4, stored as CurrentLevel 3.
        Assert.Equal((4, 3), (LevelSelection.LevelNumber, PlayerPrefs.GetInt("CurrentLevel")));
        Assert.NotSame(player, Get<Player>("Player"));
        player = Get<Player>("Player");
        Run("send Player PlayAgain", "wait 0.05");
        Assert.NotSame(player, Get<Player>("Player"));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Run("send Player Home", "wait 0.05");
        Assert.Equal(1, Application.loadedLevel);

        Chapter(9);
        // On chapter 9, the last, Next opens the store page just as MoreGames does.
        Run("send Player Next", "send Player MoreGames");
        var page = "open https://play.google.com/store/apps/developer?id=Example+Games+Studio";
        Assert.Equal(new[] { page, page }, Lines());
    }
}
