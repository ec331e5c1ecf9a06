using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Teleporting the hero and running one frame lets the next physics step see a fresh overlap
    /// with the intro trigger and send its trigger entry.
    /// </summary>
    private static Boss EnterIntro(PlayerController hero)
    {
        Boss boss = Find<BossStartCutscene>().bossScritpt;
        hero.transform.position = new Vector3(6f, 1f);
        Engine.Frame();
        return boss;
    }

    /// <summary>
    /// Through the intro to the first frame of the fight.
    /// </summary>
    private static Boss Fight(PlayerController hero, bool ai = false)
    {
        Boss boss = EnterIntro(hero);
        boss.aiControlled = ai;
        // Steps single frames until the intro hands control to the boss, then one more frame so
        // the boss's first fight update has run.
        while (!boss.enabled)
        {
            Engine.Frame();
        }
        Engine.Frame();
        return boss;
    }

    [Fact]
    public void IntroShowsTheBossLocksTheHeroMovesTheBossInAndStartsTheFight()
    {
        PlayerController hero = Play("Boss");
        Boss boss = EnterIntro(hero);
        CameraController camera = Find<CameraController>();
        Assert.True(boss.gameObject.activeSelf);
        Assert.False(boss.enabled);
        Assert.True(hero.blockInput);
        Assert.Same(boss.transform, camera.player2);
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(2.5f);
        Assert.Equal(6f, hero.transform.position.x);
        Assert.Equal(20f, boss.transform.position.x, 0);
        Assert.Equal(6f, boss.transform.position.y, 0);
        Assert.InRange(camera.transform.position.x, 10f, 14f);
        // Once the intro has ended, the boss has settled at x 16, the hero is free again and the
        // intro object is no longer an active root object.
        Engine.Run(2.6f);
        Assert.Equal(16f, boss.transform.position.x, 1);
        Assert.True(boss.enabled);
        Assert.False(hero.blockInput);
        Assert.Null(Named("BossIntro"));
        Engine.Run(0.2f);
        Assert.True(hero.transform.position.x > 6.5f);
    }

    [Fact]
    public void KeysMoveAndTurnTheBossWhichShootsAndSpawnsOnlyWhenReady()
    {
        Boss boss = Fight(Play("Boss"));
        Input.SetAxis("BossHorizontal2", 1f);
        Input.SetAxis("BossVertical", 1f);
        Engine.Run(0.5f);
        Assert.True(boss.transform.position.x > 18f && boss.transform.position.y < 2.5f);
        Assert.True(boss.transform.forward.x > 0.99f);
        // A velocity of magnitude moveSpeed with both axes at 1 shows that diagonal input adds no
        // speed.
        Assert.Equal(boss.moveSpeed, boss.rigi.velocity.magnitude, 2);
        Input.SetAxis("BossHorizontal2", 0f);
        Input.SetAxis("BossVertical", 0f);
        Press("BossFire");
        Assert.Equal(1, Count("Shot(Clone)"));
        Engine.Run(1f);
        Assert.Equal(0.5f, boss.bulletImage.fillAmount, 1);
        // The fire delay hasn't passed yet, so the second press adds no shot, and the first shot
        // is still alive and counted.
        Press("BossFire");
        Assert.Equal(1, Count("Shot(Clone)"));
        Press("BossMinion1");
        Press("BossMinion2");
        Assert.Equal(1, Count("Minion1(Clone)"));
        Assert.Equal(1, Count("Minion2(Clone)"));
        Assert.True(boss.animator.GetBool("Attack"));
        Engine.Run(1.1f);
        Press("BossFire");
        Assert.Equal(2, Count("Shot(Clone)"));
    }

    [Fact]
    public void AiFiresWhenReadyAndFliesToARandomFlyPoint()
    {
        Boss boss = Fight(Play("Boss"), true);
        // Because aiControlled is set before the fight starts, the first fight frame has already
        // fired and spawned one of each minion.
        Assert.Equal(1, Count("ShotSound(Clone)"));
        Assert.Equal(1, Count("Minion1(Clone)"));
        Assert.Equal(1, Count("Minion2(Clone)"));
        Assert.Contains(boss.currentTransform, boss.flyPoints);
        float distance = Vector3.Distance(boss.transform.position, boss.currentTransform.position);
        Engine.Run(0.2f);
        Assert.True(Vector3.Distance(boss.transform.position, boss.currentTransform.position) < distance);
        Assert.Equal(boss.moveSpeed, boss.rigi.velocity.magnitude, 2);
    }

    [Fact]
    public void ShotsLowerTheSliderAndTheBossDiesOnce()
    {
        Boss boss = Fight(Play("Boss"));
        // A spawned minion lets the test check that the boss's death removes it, and the boss is
        // moved to x 12 so that the hero's shot reaches it.
        Press("BossMinion2");
        boss.transform.position = new Vector3(12f, 1f);
        Press("Fire1");
        Engine.Run(0.5f);
        Assert.Equal(960f, boss.slider.value);
        boss.currentHitpoints = 40f;
        Press("Fire1");
        Engine.Run(0.5f);
        Assert.True(boss.isDead);
        Assert.True(boss.animator.GetBool("Death"));
        Assert.Null(Named("Minion2(Clone)"));
        // Damage after death must not start a second death, which the single explosion counted
        // below checks.
        boss.ApplyDamage(40f);
        Engine.Run(2.6f);
        // The explosion comes between 2.6 and 3.1 seconds after death, and Treasure appears only
        // after three more seconds.
        Assert.Null(Named("BossExplosion(Clone)"));
        Engine.Run(0.5f);
        Assert.Equal(1, Count("BossExplosion(Clone)"));
        Assert.False(boss.model.activeSelf);
        Assert.Null(Named("Treasure"));
        Engine.Run(3f);
        Assert.NotNull(Named("Treasure"));
    }
}
