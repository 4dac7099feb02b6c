using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, fresh session values and the example's scenes.</summary>
public abstract class GameTest
{
    static readonly (FieldInfo field, object value)[] initial = typeof(StaticVariables).GetFields(BindingFlags.Public | BindingFlags.Static)
        .Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Host.Reset();
        foreach (var (field, value) in initial) field.SetValue(null, value is Array a ? a.Clone() : value);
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

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
