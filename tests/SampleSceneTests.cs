using UnityEngine;
using Xunit;

// The engine is static, as Unity's is: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleSceneTests
{
    static GameObject Player => GameObject.Find("Player");
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static string State => GameManager.instance.playerState;

    [Fact]
    public void PlayerRunsBrakesJumpsAndDropsThroughThePlatform()
    {
        Game.Start("SampleScene");
        Game.Do("D x10");
        Assert.True(Body.linearVelocityX > 2);
        Assert.Equal("Run", State);
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Game.Do("wait x60");
        Assert.Equal(0, Body.linearVelocityX, 1);
        Assert.Equal("Idle", State);
        Game.Do("A x10");
        Assert.True(Body.linearVelocityX < -2);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Game.Do("wait x40");

        Game.Do("Space x5");
        Assert.Equal("Fly", State);
        Game.Do("wait x80");
        Assert.Equal("Idle", State);
        Assert.Equal(2, Player.transform.position.y, 2);

        Game.Do("S Space");
        Game.Do("wait x60");
        Assert.Equal(0, Player.transform.position.y, 2);
        // The platform is solid again: a jump from under it bumps its head.
        float top = 0;
        Game.Do("Space");
        for (int i = 0; i < 40; i++)
        {
            Game.Do("wait");
            top = System.Math.Max(top, Player.transform.position.y);
        }
        Assert.True(top < 0.5f, $"rose to {top}");
    }

    [Fact]
    public void JumpLongAfterWalkingOffAnEdgeDoesNothing()
    {
        Game.Start("SampleScene");
        Game.Do("D x40");
        Game.Do("wait x10");
        Assert.Equal("Fly", State);
        Game.Do("Space");
        Game.Do("wait x2");
        Assert.True(Body.linearVelocityY < 0);
    }

    [Fact]
    public void EnemyTurnsAtTheWallAndHurtsThePlayerOnce()
    {
        Game.Start("SampleScene");
        var enemy = GameObject.Find("Enemy");
        float farthest = 0;
        for (int i = 0; i < 130; i++)
        {
            Game.Do("wait");
            farthest = System.Math.Max(farthest, enemy.transform.position.x);
        }
        Assert.InRange(farthest, 19, 19.6f);
        Assert.True(enemy.GetComponent<Rigidbody2D>().linearVelocityX < 0);

        var timer = Player.GetComponent<PlayerTimer>();
        while (!timer.InvincibleState) Game.Do("D");
        Assert.Equal(60 - Host.FrameCount / 60f - 5, timer.time, 0.1);
        Assert.True(Body.linearVelocityX < 0 && Body.linearVelocityY > 0);
        Assert.Equal(0.5f, Player.GetComponent<SpriteRenderer>().color.a);
        Assert.True(GameManager.instance.IsTalk);
        Game.Do("D x25");
        Assert.True(GameManager.instance.IsTalk);
        Game.Do("D x10");
        Assert.False(GameManager.instance.IsTalk);
        // Still overlapping the enemy: invincible until InvincibleTime, then hurt again.
        Game.Do("D x20");
        Assert.Equal(60 - Host.FrameCount / 60f - 5, timer.time, 0.1);
        Game.Do("D x10");
        Assert.Equal(60 - Host.FrameCount / 60f - 10, timer.time, 0.1);
    }

    [Fact]
    public void EnemyWaitsStayWithinMoveDelayTime()
    {
        Game.Start("SampleScene");
        var move = GameObject.Find("Enemy").GetComponent<EnemyMove>();
        var delay = typeof(EnemyMove).GetField("DelayTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        for (int i = 0; i < 1800; i++)
        {
            Game.Do("wait");
            Assert.InRange((float)delay.GetValue(move), 1, 3);
        }
    }

    [Fact]
    public void TimeRunsOutAndOnlyThenReloads()
    {
        Game.Start("SampleScene");
        Game.Do("RightShift");
        Assert.NotNull(GameObject.Find("Enemy(Clone)"));
        var player = Player;
        Game.Do("R");
        Assert.True(player);
        Game.Do("wait x3610");
        Assert.False(player);
        Assert.False(GameObject.Find("Player"));
        Game.Do("R");
        Game.Do("wait x2");
        Assert.Equal(60, Player.GetComponent<PlayerTimer>().time, 0);
        Assert.Null(GameObject.Find("Enemy(Clone)"));
    }
}
