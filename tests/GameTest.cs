using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, fresh session values and the example's scenes.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        typeof(StaticVariables).TypeInitializer.Invoke(null, null);
        Scenes.Register();
    }

    /// <summary>Loads a scene as the game does and runs the frame that starts it.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame(0.02f);
        Host.Frame(0.02f);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
}
