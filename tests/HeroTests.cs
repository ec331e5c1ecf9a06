/*
 * Tests the hero in the level scene, and once in the boss scene: walking, jumping, shooting,
 * hazard damage and stun, death and reload, checkpoints, respawn and the camera. Most tests start
 * from Play, past the start delay; two use Scenes.Start alone to see the start delay and the
 * camera's first frame.
 */
using UnityEngine;
using Xunit;

public class HeroTests : GameTest
{
    [Fact]
    public void HeroWaitsThenWalksTurnsJumpsAndLandsAndBlockedInputStopsOnlyWalking()
    {
        // Scenes.Start without Play leaves the start delay running, so 0.2 seconds of held input
        // still leave x at 0.
        Scenes.Start("Level");
        PlayerController hero = Find<PlayerController>();
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Assert.Equal(0f, hero.transform.position.x);
        Engine.Run(0.5f);
        Assert.InRange(hero.transform.position.x, 2f, 3f);
        Assert.Equal(hero.moveSpeed, hero._moveVector.x);
        Input.SetAxis("Horizontal", -1f);
        Engine.Frame();
        Assert.True(hero.model.transform.forward.x < -0.99f);
        Input.SetAxis("Horizontal", 0f);
        Press("Jump");
        Engine.Run(0.2f);
        Assert.True(hero.transform.position.y > 2f);
        Assert.True(hero.animator.GetBool("Jump"));
        Engine.Run(0.3f);
        Assert.True(hero.animator.GetBool("Fall"));
        // Blocked input freezes x with the axis held, while the fall still ends on the ground at y
        // 1 in the idle state.
        hero.blockInput = true;
        Input.SetAxis("Horizontal", 1f);
        float x = hero.transform.position.x;
        Engine.Run(1f);
        Assert.Equal(x, hero.transform.position.x);
        Assert.Equal(1f, hero.transform.position.y, 2);
        Assert.True(hero.animator.GetBool("Idle"));
    }

    [Fact]
    public void HeroGetsOneDoubleJumpUntilItLands()
    {
        PlayerController hero = Play("Level");
        Press("Jump");
        Engine.Run(0.1f);
        // A second press while airborne is granted, and the vertical acceleration is reset to
        // jumpForce plus gravity.
        Press("Jump");
        Assert.Equal(hero.jumpForce + hero.gravity, hero.verticalAcceleration, 2);
        Engine.Run(0.1f);
        // A third press gets nothing, so the acceleration stays below jumpForce less a margin of
        // 1.
        Press("Jump");
        Assert.True(hero.verticalAcceleration < hero.jumpForce - 1f);
        Engine.Run(2f);
        Assert.Equal(1f, hero.transform.position.y, 2);
        Press("Jump");
        Engine.Run(0.1f);
        Press("Jump");
        Assert.Equal(hero.jumpForce + hero.gravity, hero.verticalAcceleration, 2);
        Engine.Run(2f);

        // Walking off the crate is a fall, which leaves only the double jump.
        hero.transform.position = new Vector3(16f, 2.1f);
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.25f);
        Input.SetAxis("Horizontal", 0f);
        Assert.True(hero.animator.GetBool("Fall"));
        Press("Jump");
        Engine.Run(0.1f);
        Press("Jump");
        Assert.True(hero.verticalAcceleration < hero.jumpForce - 1f);
    }

    [Fact]
    public void ShotFliesTheWayTheHeroFacesAndHurtsTheEnemyItEnters()
    {
        PlayerController hero = Play("Level");
        Enemy runner = Named("Runner").GetComponent<Enemy>();
        // The shot starts at once with its sound. 0.8 seconds later it has reached the runner,
        // taking it to 60 hit points and leaving an explosion, an impact sound and a hit sound.
        Press("Fire1");
        Assert.Equal(1, Count("ShotSound(Clone)"));
        Engine.Run(0.2f);
        Assert.True(Named("Shot(Clone)").transform.position.x > 2f);
        Engine.Run(0.6f);
        Assert.Null(Named("Shot(Clone)"));
        Assert.Equal(60f, runner.hitpoints);
        Assert.NotNull(Named("Explosion(Clone)"));
        Assert.NotNull(Named("ImpactSound(Clone)"));
        Assert.NotNull(Named("HitSound(Clone)"));

        Input.SetAxis("Horizontal", -1f);
        Engine.Frame();
        Press("Fire1");
        Engine.Run(0.1f);
        Assert.True(Named("Shot(Clone)").transform.position.x < hero.transform.position.x);
    }

    [Fact]
    public void ShotThatMeetsNothingEndsWithItsLifetimeAndLeavesItsTrailToFade()
    {
        Play("Boss");
        Press("Fire1");
        // The shot lasts between 4.9 and 5.1 seconds. Its trail is then a root object of its own
        // that stops emitting and is gone within 0.5 seconds.
        Engine.Run(4.9f);
        Assert.NotNull(Named("Shot(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(Named("Shot(Clone)"));
        Assert.False(Named("Trail").GetComponent<ParticleSystem>().emission.enabled);
        Engine.Run(0.5f);
        Assert.Null(Named("Trail"));
    }

    [Fact]
    public void HazardHurtsAndKnocksTheHeroAwayWhoFlickersAndIgnoresHitsWhileStunned()
    {
        PlayerController hero = Play("Level");
        // Walking right from x 17.5 runs into the hazard, which leaves 70 hit points, updates the
        // health bar and pushes the hero back left.
        hero.transform.position = new Vector3(17.5f, 1f);
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Assert.Equal(70f, hero.currentHitPoints);
        Assert.Equal(70f, Named("HealthBar").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.True(hero.transform.position.x < 17.5f);
        hero.ApplyDamage(30f);
        hero.GetStunned(10f);
        Assert.Equal(70f, hero.currentHitPoints);
        Assert.Equal(-10f, hero.currentKnockBack, 0);
        bool hidden = false;
        // The model renderer is off on at least one of the next 12 frames. It is back on once the
        // stun is over, when damage counts again.
        for (int i = 0; i < 12; i++)
        {
            Engine.Frame();
            hidden |= !hero.modeldRenderer.enabled;
        }
        Assert.True(hidden);
        Engine.Run(0.3f);
        Assert.True(hero.modeldRenderer.enabled);
        hero.ApplyDamage(30f);
        Assert.Equal(40f, hero.currentHitPoints);
    }

    [Fact]
    public void HeroDiesAtZeroAndTheSceneReloadsAfterDeathTime()
    {
        PlayerController hero = Play("Level");
        // At 30 hit points the hazard kills: the hero is deactivated and a light and a death sound
        // appear.
        hero.currentHitPoints = 30f;
        hero.transform.position = new Vector3(17.5f, 1f);
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Assert.False(hero.gameObject.activeSelf);
        Assert.NotNull(Named("Light"));
        Assert.NotNull(Named("DeathSound(Clone)"));
        // No active hero exists 2.7 seconds after death; by 3.3 seconds the reload has brought one
        // back with full hit points at the start.
        Engine.Run(2.5f);
        Assert.Null(Find<PlayerController>());
        Engine.Run(0.6f);
        PlayerController reborn = Find<PlayerController>();
        Assert.Equal(100f, reborn.currentHitPoints);
        Assert.Equal(0f, reborn.transform.position.x);
    }

    [Fact]
    public void CheckpointSetsWhereTheHeroStandsAfterTheReloadAndEnemiesLeftOfItAreGone()
    {
        PlayerController hero = Play("Level");
        // Standing at x 22.2 touches the checkpoint. After death and reload the hero starts at x
        // 23, the runner is gone and the flyer stays.
        hero.transform.position = new Vector3(22.2f, 1f);
        Engine.Frame();
        Assert.True(Game.useCheckpoint);
        hero.ApplyDamage(100f);
        Engine.Run(3.1f);
        Assert.Equal(23f, Find<PlayerController>().transform.position.x);
        Assert.Null(Named("Runner"));
        Assert.NotNull(Named("Flyer"));
    }

    [Fact]
    public void RespawnPutsTheHeroAtTheCheckpointOrTheStartWithFullHitPoints()
    {
        PlayerController hero = Play("Level");
        hero.transform.position = new Vector3(30f, 1f);
        hero.currentHitPoints = 10f;
        // Without a checkpoint, Respawn returns the hero to x 0 with full hit points; with one, it
        // uses Game.startVector and removes the runner.
        Game.instance.Respawn();
        Assert.Equal(0f, hero.transform.position.x);
        Assert.Equal(100f, hero.currentHitPoints);
        Game.useCheckpoint = true;
        Game.startVector = new Vector3(23f, 1f);
        Game.instance.Respawn();
        Assert.Equal(23f, hero.transform.position.x);
        Assert.Null(Named("Runner"));
    }

    [Fact]
    public void NextLevelTriggerLoadsTheBossSceneAndClearsTheCheckpoint()
    {
        PlayerController hero = Play("Level");
        Game.useCheckpoint = true;
        hero.transform.position = new Vector3(61.5f, 1f);
        Engine.Frame();
        Assert.Equal("Boss", Scene);
        Assert.False(Game.useCheckpoint);
    }

    [Fact]
    public void CameraSnapsToTheHeroThenFollowsItAlongX()
    {
        Scenes.Start("Level");
        PlayerController hero = Find<PlayerController>();
        hero.transform.position = new Vector3(10f, 1f);
        Engine.Frame();
        Transform camera = Find<CameraController>().transform;
        Assert.Equal(10f, camera.position.x);
        // After the first frame snapped the camera to x 10, a move to x 20 brings it only part of
        // the way, to 10.5, while y and z stay at 3 and -10.
        hero.transform.position = new Vector3(20f, 5f);
        Engine.Frame();
        Assert.Equal(10.5f, camera.position.x, 2);
        Assert.Equal(3f, camera.position.y);
        Assert.Equal(-10f, camera.position.z);
    }
}
