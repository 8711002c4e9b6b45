/*
 * Drives SampleScene through Game.Start and the command strings of Game.Do (a key or a wait with
 * an optional xN count, and UI commands such as click and select), then checks the player,
 * enemies, knight and dropdown sample through their components and GameManager.instance. Every
 * test calls Game.Start first, and the assembly attribute runs the tests one after another because
 * they all share the static engine. Timer checks take Host.FrameCount / 60 as the seconds gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static, as Unity's is: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleSceneTests
{
    /// <summary>
    /// Found by name on every read, so after a reload it gives the new player, while a reference
    /// kept from before goes false once that player is destroyed.
    /// </summary>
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

        // Jump Part 3 comes on the way up; Drop Part 2 only once the fall is faster than 4.
        var animator = Player.GetComponent<Animator>();
        animator.AddClip("Jump Part 3", 0.3f);
        animator.AddClip("Drop Part 2", 0.4f);
        Game.Do("Space");
        var seen = new System.Collections.Generic.List<(float vy, float clip)>();
        for (int i = 0; i < 90; i++)
        {
            Game.Do("wait");
            seen.Add((Body.linearVelocityY, animator.GetCurrentAnimatorStateInfo(0).length));
        }
        Assert.Contains(seen, s => s.vy > 0 && s.clip == 0.3f);
        Assert.Contains(seen, s => s.vy < -4 && s.clip == 0.4f);
        // TakeWhile keeps the frames up to the first one falling at 4 or faster, so Drop Part 2
        // may show in none of them: a frame at -3.9 with clip 0.4 would fail.
        Assert.DoesNotContain(seen.TakeWhile(s => s.vy > -4), s => s.clip == 0.4f);

        // Presses in the air leave the state at Fly, and after landing the player stands on the
        // platform at y 2.
        Game.Do("Space x5");
        Assert.Equal("Fly", State);
        Game.Do("wait x80");
        Assert.Equal("Idle", State);
        Assert.Equal(2, Player.transform.position.y, 2);

        // S with Space drops through the platform to the ground at y 0.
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
        // Forty frames of D run off the edge, and ten more pass before Space; a velocity still
        // falling two frames later shows that no jump was made.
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
        // Over 130 frames the enemy never passes 19.6 and is moving left at the end, so it turned
        // at the wall.
        Assert.InRange(farthest, 19, 19.6f);
        Assert.True(enemy.GetComponent<Rigidbody2D>().linearVelocityX < 0);

        var timer = Player.GetComponent<PlayerTimer>();
        while (!timer.InvincibleState) Game.Do("D");
        // The full 60, less the seconds gone and a 5-second penalty: at frame 120 this is 60 - 2 -
        // 5 = 53.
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
        // So the second hit comes between 55 and 65 frames after the first.
        Game.Do("D x10");
        Assert.Equal(60 - Host.FrameCount / 60f - 10, timer.time, 0.1);
    }

    [Fact]
    public void EnemyWaitsStayWithinMoveDelayTime()
    {
        Game.Start("SampleScene");
        var move = GameObject.Find("Enemy").GetComponent<EnemyMove>();
        // DelayTime is private and is read by reflection under that name; if it were renamed,
        // GetField would return null and GetValue would throw.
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
        // R reloads only once the time has run out, so here the player stays. 3610 frames pass the
        // 3600 of 60 seconds, and after that the player is gone.
        Game.Do("R");
        Assert.True(player);
        Game.Do("wait x3610");
        Assert.False(player);
        Assert.False(GameObject.Find("Player"));
        // R now reloads: the new player has the full 60, and the spawned clone is gone.
        Game.Do("R");
        Game.Do("wait x2");
        Assert.Equal(60, Player.GetComponent<PlayerTimer>().time, 0);
        Assert.Null(GameObject.Find("Enemy(Clone)"));
    }
    [Fact]
    public void ComboAttackHitsInFrontGoesOnToAttack2AndKills()
    {
        Game.Start("SampleScene");
        var enemy = GameObject.Find("Enemy").GetComponent<EnemySet>();
        TutorialTests.Walk("D", () => enemy.transform.position.x - Player.transform.position.x < 2);
        // The first hit leaves HP 20 and pushes the enemy right, away from the player.
        Game.Do("LeftControl D x6");
        Assert.Equal(20, enemy.HP);
        Assert.True(enemy.GetComponent<Rigidbody2D>().linearVelocityX > 0);
        // The player can't walk during the attack; the enemy is stunned.
        Game.Do("D x9");
        Assert.True(Body.linearVelocityX < 0.5f);
        Assert.True(enemy.IsTakeDamege);
        Game.Do("LeftControl x6");
        Assert.Equal(5, enemy.HP);
        Game.Do("wait x6");
        Game.Do("LeftControl x6");
        Assert.Equal(5, enemy.HP);
        // The second hit's stun runs its own full length.
        Assert.True(enemy.IsTakeDamege);
        Game.Do("wait x20");
        Assert.False(enemy.IsTakeDamege);
        Game.Do("D x10");
        Game.Do("LeftControl x6");
        Game.Do("wait");
        // The third hit, once the stun is over, destroys the enemy, and a destroyed object tests
        // false.
        Assert.False(enemy);

        // Facing left, the box is mirrored and the knockback points left.
        Game.Do("RightShift");
        var clone = GameObject.Find("Enemy(Clone)").GetComponent<EnemySet>();
        TutorialTests.Walk("A", () => Player.transform.position.x - clone.transform.position.x < 2);
        Game.Do("LeftControl x6");
        Assert.Equal(20, clone.HP);
        Assert.True(clone.GetComponent<Rigidbody2D>().linearVelocityX < 0);

        // Hurt, the player can't attack.
        var timer = Player.GetComponent<PlayerTimer>();
        while (!timer.InvincibleState) Game.Do("A");
        // While invincible after a hit, attack presses start no attack, and the clone keeps HP 20.
        Game.Do("LeftControl x10");
        Assert.False(Player.GetComponent<PlayerAttack>().IsAttack);
        Assert.Equal(20, clone.HP);
    }

    [Fact]
    public void ShotFliesTheWayThePlayerFacesAndHitsEveryEnemyOnItsWay()
    {
        Game.Start("SampleScene");
        // S with Space drops below the platform first; the two RightShift presses add two clones
        // for the shot to pass.
        Game.Do("S Space");
        Game.Do("RightShift");
        Game.Do("RightShift");
        Game.Do("D x60");
        Game.Do("wait x30");
        Game.Do("LeftAlt");
        var shot = Assert.Single(Object.FindObjectsOfType<ShootObject>());
        Assert.Equal(10, shot.GetComponent<Rigidbody2D>().linearVelocityX);
        Assert.Equal(Player.transform.position.y + 0.8f, shot.transform.position.y, 2);
        Game.Do("LeftAlt");
        Assert.Single(Object.FindObjectsOfType<ShootObject>());
        Game.Do("wait x50");
        // After 50 frames every enemy has taken damage, so the shot goes on past the first one it
        // hits. The original ends at 30 and each clone at 25.
        Assert.All(Object.FindObjectsOfType<EnemySet>(), e => Assert.Equal(e.name == "Enemy" ? 30 : 25, e.HP));
        Game.Do("wait x20");
        Assert.Empty(Object.FindObjectsOfType<ShootObject>());
        Game.Do("A x5");
        Game.Do("LeftAlt");
        Assert.Equal(-10, Assert.Single(Object.FindObjectsOfType<ShootObject>()).GetComponent<Rigidbody2D>().linearVelocityX);
    }

    [Fact]
    public void KnightChainsFourAttacksAndStartsOverAfterAPause()
    {
        Game.Start("SampleScene");
        var animator = GameObject.Find("Knight").GetComponent<Animator>();
        // Attack_n's clip lasts 0.4 + n / 10 s.
        foreach (var length in new[] { 0.5f, 0.6f, 0.7f, 0.8f, 0.5f, 0.6f })
        {
            Game.Do("LeftControl");
            Assert.Equal(length, animator.GetCurrentAnimatorStateInfo(0).length, 3);
            Game.Do("wait x20");
        }
        // With 60 frames since the last press, the chain starts over at Attack_1.
        Game.Do("wait x40");
        Game.Do("LeftControl");
        Assert.Equal(0.5f, animator.GetCurrentAnimatorStateInfo(0).length, 3);
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAsksForASelection()
    {
        Game.Start("SampleScene");
        Game.Do("select Dropdown 2");
        Game.Do("select Dropdown Placeholder 1");
        // The dropdown values 2 and 1 show as "2 - 1", while a placeholder dropdown at -1 gives
        // the error text.
        Assert.Contains("Selected Text: \"Selected values:\\n2 - 1\"", Game.Do("click Show"));
        Game.Do("select Dropdown Placeholder -1");
        Assert.Contains("Selected Text: \"Error: Please make a selection\"", Game.Do("click Show"));
    }
}
