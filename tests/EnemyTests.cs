/*
 * Plays the level scene and wakes or hurts its enemies. The hero is teleported next to each range
 * or activate trigger so that the next physics step sends its trigger entry. The tests then check
 * movement, aim, spawned sounds and explosions, and hit points.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void RangeTriggersWakeEachKindOfEnemyOnce()
    {
        PlayerController hero = Play("Level");
        Transform runner = Named("Runner").transform, flyer = Named("Flyer").transform;
        Transform jumper = Named("Jumper").transform, shooter = Named("Shooter").transform;
        hero.transform.position = new Vector3(9f, 1f);
        // With input blocked, the hero holds the teleported spot while the enemies react.
        hero.blockInput = true;
        Engine.Run(0.5f);
        // The used range trigger is no longer an active root object, so it wakes the runner only
        // once.
        Assert.Null(Named("RunnerRange"));
        Assert.InRange(runner.position.y, 1f, 1.2f);
        Engine.Run(1f);
        Assert.True(runner.forward.x < -0.99f);

        hero.transform.position = new Vector3(27f, 1f);
        Engine.Run(0.5f);
        Assert.Equal(30f, flyer.position.x, 1);

        hero.transform.position = new Vector3(36f, 1f);
        Engine.Run(0.3f);
        Assert.Same(hero.transform, jumper.GetComponent<EnemyJumpBehaviour>().target);
        Assert.True(jumper.position.y > 1.5f && jumper.position.x < 40f);
        bool landed = false;
        // The landing may come on any of these frames, so the loop records whether a low position
        // and the land sound ever coincide.
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            landed |= jumper.position.y < 1.2f && Named("LandSound(Clone)") != null;
        }
        Assert.True(landed);

        hero.transform.position = new Vector3(46f, 1f);
        Engine.Frame();
        Assert.NotNull(Named("ShotSound(Clone)"));
        Assert.True(shooter.forward.x < -0.99f);
        // By now the shot has hit the hero, leaving 60 hit points and a negative knock back.
        Engine.Run(0.6f);
        Assert.Equal(60f, hero.currentHitPoints);
        Assert.True(hero.currentKnockBack < 0f);
    }

    [Fact]
    public void ShooterOutOfRangeNeitherAimsNorFires()
    {
        PlayerController hero = Play("Level");
        hero.transform.position = new Vector3(46f, 1f);
        Engine.Frame();
        // The frame at x 46 wakes the shooter. With the hero moved out to x 65, no shot sound may
        // appear in 180 frames and the shooter keeps facing negative x.
        hero.transform.position = new Vector3(65f, 1f);
        Engine.Run(0.3f);
        for (int i = 0; i < 180; i++)
        {
            Engine.Frame();
            Assert.Null(Named("ShotSound(Clone)"));
        }
        Assert.True(Named("Shooter").transform.forward.x < -0.99f);
    }

    [Fact]
    public void EnemyPlaysAHitSoundLosesHitPointsAndDiesWithExplosionAndSound()
    {
        Play("Level");
        Enemy flyer = Named("Flyer").GetComponent<Enemy>();
        flyer.ApplyDamage(40f);
        Assert.Equal(60f, flyer.hitpoints);
        Assert.NotNull(Named("HitSound(Clone)"));
        Assert.Null(Named("Explosion(Clone)"));
        // The remaining 60 takes the flyer's hit points to zero, and its removal shows after the
        // next frame.
        flyer.ApplyDamage(60f);
        Engine.Frame();
        Assert.Null(Named("Flyer"));
        Assert.NotNull(Named("Explosion(Clone)"));
        Assert.NotNull(Named("DeathSound(Clone)"));
    }

    [Fact]
    public void ActivateTriggerShowsItsObjectsOnceAndTheDoorShowsOnEntry()
    {
        PlayerController hero = Play("Level");
        Assert.Null(Named("Platform1"));
        Assert.Null(Named("Door"));
        hero.transform.position = new Vector3(4f, 1f);
        Engine.Frame();
        Assert.NotNull(Named("Platform1"));
        Assert.NotNull(Named("Platform2"));
        Assert.Null(Named("ActivateTrigger"));
        hero.transform.position = new Vector3(7f, 1f);
        Engine.Frame();
        Assert.NotNull(Named("Door"));
    }
}
