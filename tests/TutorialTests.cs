/*
 * Drives the Tutorial scene with Game.Do commands. The tests cover dialogue and narration paged
 * with F, and the run, jump and attack steps and the NPC talk that clear the tutorial. They also
 * cover the fade that moves the player and shows the note, the way to Chapter 1.1, the camera and
 * background, and the time HUD. Walk is internal because ChapterTests uses it too.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static GameManager Manager => GameManager.instance;
    static Transform Player => GameObject.Find("Player").transform;

    /// <summary>
    /// Sends one key command at a time until the condition holds, then waits 20 frames to settle.
    /// There is no limit, so a condition that is never met keeps the test looping.
    /// </summary>
    internal static void Walk(string key, System.Func<bool> until)
    {
        while (!until()) Game.Do(key);
        Game.Do("wait x20");
    }

    [Fact]
    public void DialogueAndNarrationAdvanceWithFAndClose()
    {
        Game.Start("Tutorial");
        // Game.Do returns a status text, and the asserts search it for a text element's name
        // followed by its quoted text.
        Assert.Contains("TalkText: \"Good morning! You slept well.\"", Game.Do("wait x5"));
        Assert.True(Manager.IsTalk);
        Assert.Contains("TalkText: \"Let's warm up.\"", Game.Do("F"));
        var status = Game.Do("F");
        Assert.DoesNotContain("TalkText", status);
        Assert.Contains("NarrationText: \"Hold A or D to run.\"", status);
        Assert.Contains("NarrationText: \"Run right, then left.\"", Game.Do("F"));
        Assert.DoesNotContain("NarrationText", Game.Do("F"));
        Assert.False(Manager.IsTalk);
    }

    [Fact]
    public void FourStepsThenTheNoteOpenTheWayToTheChapter()
    {
        Game.Start("Tutorial");
        var tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
        var npc = GameObject.Find("YoungLady");
        Game.Do("wait x5");
        // Four presses page through the opening's two talk lines and two narration lines.
        for (int i = 0; i < 4; i++) Game.Do("F");

        Game.Do("D x40");
        // Running right alone doesn't finish the step; it needs the run left too.
        Assert.False(tutorial.IsRun);
        Game.Do("A x40");
        Assert.True(tutorial.IsRun);
        Assert.Contains("TalkText: \"Nice running!\"", Game.Do("wait x30"));
        for (int i = 0; i < 3; i++) Game.Do("F");

        Game.Do("Space");
        Assert.False(tutorial.IsJump);
        Game.Do("wait x80");
        Assert.True(tutorial.IsJump);
        Assert.Contains("TalkText: \"Good jump!\"", Game.Status());
        for (int i = 0; i < 3; i++) Game.Do("F");
        var dummy = GameObject.Find("TrainingDall").GetComponent<EnemySet>();
        Assert.True(GameObject.Find("TrainingDallArrow"));

        Walk("D", () => Player.position.x > 6);
        Game.Do("LeftControl");
        Game.Do("wait x10");
        Assert.Equal(100, dummy.HP);
        Assert.True(tutorial.IsAttack);
        Assert.False(GameObject.Find("TrainingDallArrow"));
        for (int i = 0; i < 3; i++) Game.Do("F");

        Assert.False(tutorial.IsTalk);
        Walk("A", () => npc.GetComponent<YongLady>().IsTalk);
        // The clear talk is not an NPC's: the panel shows only the NPC's name, and the next press closes it.
        Assert.Contains("TalkText: \"YoungLady\"", Game.Do("F"));
        Assert.True(tutorial.IsTalk && tutorial.IsClear);
        Assert.DoesNotContain("TalkText", Game.Do("F"));
        // After 70 frames the screen is faded out. After 130 more, the player is at x 1, the NPC
        // is hidden and the note is at its x with no arrow yet. After 130 more, the screen has
        // faded back in and the arrow shows.
        Game.Do("wait x70");
        Assert.True(Manager.Fade_A >= 1);
        Game.Do("wait x130");
        Assert.Equal(1, Player.position.x, 2);
        Assert.False(npc.activeSelf);
        var note = GameObject.Find("FlyNote");
        Assert.Equal(npc.transform.position.x, note.transform.position.x);
        Assert.Null(GameObject.Find("NoteArrow"));
        Game.Do("wait x130");
        Assert.True(Manager.Fade_A <= 0);
        Assert.True(GameObject.Find("NoteArrow"));

        Walk("D", () => Player.position.x > 3);
        Assert.False(Manager.IsClear);
        // Reading the note sets IsClear; two more presses close the narration, after which the
        // exit's collider is gone and its arrow shows.
        Assert.Contains("NarrationText: \"A note flutters: the way east is open.\"", Game.Do("F"));
        Assert.True(Manager.IsClear);
        Game.Do("F");
        Game.Do("F");
        Assert.Null(GameObject.Find("OpenCollider"));
        Assert.True(GameObject.Find("Arrow"));

        // Past x 23.6 the player stands by the talk portal; F and 70 frames load Chapter 1.1.
        Walk("D", () => Player.position.x > 23.6f);
        Game.Do("F");
        Game.Do("wait x70");
        Assert.Equal("Chapter 1.1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraFollowsWithinItsRegionAndTheBackgroundFollowsTheCamera()
    {
        Game.Start("Tutorial");
        var camera = GameObject.Find("Main Camera").transform;
        var background = GameObject.Find("Background").transform;
        Game.Do("wait x5");
        // Positions are compared as text, so they must round to these two-decimal strings.
        Assert.Equal("(0.00, 3.00, 2.00)", background.position.ToString());
        for (int i = 0; i < 4; i++) Game.Do("F");
        // Clamped at the region's left edge, and its y locked.
        Game.Do("A x60");
        Assert.True(Player.position.x < -3);
        // The player is left of x -3, but the camera stays at x 0, y 3.
        Assert.Equal("(0.00, 3.00, -10.00)", camera.position.ToString());
        Game.Do("D x60");
        for (int i = 0; i < 3; i++) Game.Do("F");
        Walk("D", () => Player.position.x > 10);
        // With the player past x 10, the camera holds at x 6, and the background has moved with it
        // to x -0.89, z 1.79.
        Assert.Equal("(6.00, 3.00, -10.00)", camera.position.ToString());
        Assert.Equal("(-0.89, 3.00, 1.79)", background.position.ToString());
        // Outside every region it follows the player 10 units behind.
        Walk("D", () => Player.position.x > 17);
        Assert.Equal((Player.position + Vector3.back * 10).ToString(), camera.position.ToString());
    }

    [Fact]
    public void TimeHudShowsTheTimeLeftAndLaysOutItsBar()
    {
        Game.Start("Tutorial");
        Game.Do("wait x30");
        var time = Player.GetComponent<PlayerTimer>().time;
        // The gauge fills by the time left over the full 60, and the text shows it to two
        // decimals: 45.5 s fills 0.7583 and reads "45.50".
        Assert.Equal(time / 60, GameObject.Find("Gauge").GetComponent<Image>().fillAmount, 4);
        Assert.Equal(time.ToString("F2"), GameObject.Find("TimeText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("(60.00, 0.00)", GameObject.Find("Middle").GetComponent<RectTransform>().anchoredPosition.ToString());
        Assert.Equal("(120.00, 0.00)", GameObject.Find("Back").GetComponent<RectTransform>().anchoredPosition.ToString());
        Assert.Equal("(80.00, -20.00)", GameObject.Find("Gauge").GetComponent<RectTransform>().anchoredPosition.ToString());
    }
}
