using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new player, with no objects, keys or checkpoint left from another test, and
/// loads the example's scenes through the example's own code.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Game.instance = null;
        Game.useCheckpoint = false;
        Game.startVector = Vector3.zero;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Press(string button)
    {
        Input.PressButton(button);
        Engine.Frame();
    }

    /// <summary>
    /// The active root object of that name, or null.
    /// </summary>
    protected static GameObject Named(string name) =>
        SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    protected static int Count(string name) =>
        SceneManager.GetActiveScene().GetRootGameObjects().Count(o => o.name == name && o.activeInHierarchy);

    protected static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    /// <summary>
    /// Loads the scene and runs it past the hero's start delay.
    /// </summary>
    protected static PlayerController Play(string scene)
    {
        Scenes.Start(scene);
        Engine.Run(0.3f);
        return Find<PlayerController>();
    }
}
