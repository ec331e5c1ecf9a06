using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
    [Fact]
    public void FiveSkipPressesWithinTheWindowLoadTheNextLevel()
    {
        Play("Level");
        for (int i = 0; i < 4; i++)
        {
            Press("Skip");
        }
        Assert.Equal("Level", Scene);
        Press("Skip");
        Assert.Equal("Boss", Scene);
    }

    [Fact]
    public void SkipPressAfterTheWindowHasClosedRestartsTheCount()
    {
        Play("Level");
        for (int i = 0; i < 4; i++)
        {
            Press("Skip");
        }
        Engine.Run(5f);
        for (int i = 0; i < 4; i++)
        {
            Press("Skip");
        }
        Assert.Equal("Level", Scene);
        // Eight presses in all; a count of 4 shows the first four were dropped after the 5 s wait.
        Assert.Equal(4, Find<LevelSkipper>().skippCounter);
    }

    [Fact]
    public void ExplosionsStopEmittingAndAreRemovedOnTimeAndSoundsWhenTheirClipEnds()
    {
        PlayerController hero = Play("Boss");
        Boss boss = Find<BossStartCutscene>().bossScritpt;
        GameObject sound = Object.Instantiate(hero.hittedSound, Vector3.zero, Quaternion.identity);
        GameObject small = Object.Instantiate(hero.projectile.GetComponent<Projectile>().explosion, Vector3.zero, Quaternion.identity);
        GameObject big = Object.Instantiate(boss.bossExplosion, Vector3.zero, Quaternion.identity);
        Engine.Run(0.15f);
        // Unity objects test false once destroyed. Times add up: the sound goes between 0.15 and
        // 0.25 s, the small explosion by 0.55 s.
        Assert.True(sound);
        Engine.Run(0.1f);
        Assert.False(sound);
        Assert.True(small);
        Engine.Run(0.3f);
        Assert.False(small);
        Assert.True(big.GetComponent<ParticleSystem>().enableEmission);
        Engine.Run(1.1f);
        Assert.False(big.GetComponent<ParticleSystem>().enableEmission);
        // At 9.95 s the big explosion still exists; by 10.05 s it is gone.
        Engine.Run(8.3f);
        Assert.True(big);
        Engine.Run(0.1f);
        Assert.False(big);
    }

    [Fact]
    public void RotatorSpinsAboutItsAxis()
    {
        Scenes.Start("Level");
        Rotator rotator = Find<Rotator>();
        Engine.Run(0.5f);
        Assert.Equal(1f, (rotator.transform.rotation * Vector3.up).y, 3);
        // A forward.x above 0.5 in size means a turn past 30 degrees (sin 30° = 0.5), up to a half
        // turn.
        Assert.True(Mathf.Abs(rotator.transform.forward.x) > 0.5f);
        rotator.currentAxis = Rotator.Axis.x;
        rotator.transform.rotation = Quaternion.identity;
        Engine.Run(0.5f);
        Assert.Equal(1f, (rotator.transform.rotation * Vector3.right).x, 3);
        Assert.True(Mathf.Abs(rotator.transform.forward.y) > 0.5f);
    }

    [Fact]
    public void MoverFliesAhead()
    {
        Play("Boss");
        Boss boss = Find<BossStartCutscene>().bossScritpt;
        GameObject minion = Object.Instantiate(boss.minion1, new Vector3(0f, 10f), Quaternion.AngleAxis(90f, Vector3.up));
        Engine.Run(1f);
        // Yawed 90° about up, forward is +x: about 5 units in 1 s, with the height kept at 10.
        Assert.InRange(minion.transform.position.x, 4.8f, 5.1f);
        Assert.Equal(10f, minion.transform.position.y, 3);
    }

    /// <summary>
    /// Each test has its own private type, so the static handler lists of the generic Event stay
    /// apart.
    /// </summary>
    private class Scored : Event<int, Scored>
    {
    }

    private class Paused : Event<Paused>
    {
    }

    [Fact]
    public void EventHandlersReceiveThePayloadInOrderAndRemovedOnesDoNot()
    {
        // Runs before any handler is added.
        Scored.Execute(1);
        var got = new List<string>();
        Event<int, Scored>.EventHandler<Scored> first = d => got.Add("first " + d), second = d => got.Add("second " + d);
        Scored.Add(first);
        Scored.Add(second);
        Scored.Execute(7);
        Scored.Remove(first);
        Scored.Execute(8);
        Scored.Remove(second);
        Scored.Execute(9);
        Assert.Equal(new[] { "first 7", "second 7", "second 8" }, got);
    }

    [Fact]
    public void EventHandlerAddedTwiceRunsTwiceAndRemoveTakesOneCopyOut()
    {
        int runs = 0;
        Event<Paused>.EventHandler<Paused> handler = () => runs++;
        Paused.Add(handler);
        Paused.Add(handler);
        Paused.Execute();
        Paused.Remove(handler);
        Paused.Execute();
        Paused.Remove(handler);
        Paused.Execute();
        // 2 runs, then 1, then 0: each Remove drops one copy.
        Assert.Equal(3, runs);
    }

    [Fact]
    public void StateSystemIgnoresANullTargetAndRunsExitBeforeEnter()
    {
        var log = new List<string>();
        var idle = new State { onEnter = () => log.Add("enter idle"), onUpdate = () => log.Add("update idle"), onExit = () => log.Add("exit idle") };
        var jump = new State { onEnter = () => log.Add("enter jump") };
        var system = new StateSystem();
        system.Init(idle);
        // A null target is ignored, so idle still updates next.
        system.ChangeState(null);
        system.Update();
        system.ChangeState(jump);
        system.Update();
        Assert.Same(jump, system.GetState());
        Assert.Equal(new[] { "enter idle", "update idle", "exit idle", "enter jump" }, log);
    }
}
