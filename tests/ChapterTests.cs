using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterTests
{
    static GameManager Manager => GameManager.instance;
    static PlayerTimer Timer => GameObject.Find("Player").GetComponent<PlayerTimer>();
    static float X => Timer.transform.position.x;
    static string Scene => SceneManager.GetActiveScene().name;

    static void ShootUntil(System.Func<bool> done)
    {
        while (!done())
        {
            Game.Do("LeftAlt");
            Game.Do("wait x30");
        }
        Game.Do("wait x2");
    }

    [Fact]
    public void WavesClearTheExitAndTheGoalStopsTheTime()
    {
        Game.Start("Chapter 1.1");
        Game.Do("wait x2");
        var first = Object.FindObjectsOfType<EnemySet>();
        Assert.Equal(new[] { 6f, 14f }, first.Select(e => e.transform.parent.position.x));
        Assert.All(first, e => Assert.Equal(e.transform.parent.position.x, e.transform.position.x, 1));

        // Down to one enemy, the second wave comes.
        ShootUntil(() => !first[0]);
        var second = Object.FindObjectsOfType<EnemySet>().Single(e => e.transform.parent.position.x == 8);
        Assert.True(first[1]);
        Assert.False(Manager.IsClear);
        Assert.True(GameObject.Find("OpenCollider"));

        ShootUntil(() => !second);
        Assert.True(Manager.IsClear);
        Assert.Null(GameObject.Find("OpenCollider"));
        Assert.True(GameObject.Find("Arrow"));
        // A shot that flies into the touch portal doesn't take it.
        TutorialTests.Walk("D", () => X > 16);
        Game.Do("LeftAlt");
        Game.Do("wait x120");
        Assert.Equal("Chapter 1.1", Scene);

        TutorialTests.Walk("D", () => X > 21.8f);
        float time = Timer.time;
        Game.Do("wait x30");
        Assert.Equal(time, Timer.time);

        // A portal by touch fades out, saves the time and loads its scene: Chapter 1.2 has none here, so it is empty.
        TutorialTests.Walk("D", () => Scene != "Chapter 1.1");
        Assert.Equal("Chapter 1.2", Scene);
        Assert.Equal(time, PlayerPrefs.GetFloat("Time", 0));
    }

    [Fact]
    public void TalkPortalCarriesTheTimeLeftIntoTheChapter()
    {
        Game.Start("SampleScene");
        TutorialTests.Walk("A", () => X < -8.6f);
        Game.Do("F");
        float left = 0;
        while (Scene == "SampleScene")
        {
            left = Timer.time;
            Game.Do("wait");
        }
        Game.Do("wait x2");
        Assert.Equal(left, Timer.time, 0.05);
        // Chapter 1.1's start saves a full Player_time.
        Assert.Equal(60, PlayerPrefs.GetFloat("Time", 0));

        // A number with no scene saves the time and stays.
        Manager.LoadScene(99);
        Game.Do("wait");
        Assert.Equal("Chapter 1.1", Scene);
        Assert.Equal(Timer.time, PlayerPrefs.GetFloat("Time", 0), 0.05);

        // A player found by its tag under another name gets the saved time too.
        Game.Start("SampleScene");
        Timer.name = "Hero";
        PlayerPrefs.SetFloat("Time", 42);
        Game.Do("wait x2");
        Assert.Equal(42, GameObject.FindWithTag("Player").GetComponent<PlayerTimer>().time, 0.1);
    }

    [Fact]
    public void ResetButtonRestoresTheFullTime()
    {
        Game.Start("SampleScene");
        Game.Do("wait x120");
        Assert.True(Timer.time < 59);
        Game.Do("click Reset");
        Assert.Equal(60, Timer.time, 0.05);
        Assert.Equal(60, PlayerPrefs.GetFloat("Time", 0));
    }
}
