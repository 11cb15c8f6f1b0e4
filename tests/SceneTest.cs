using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a freshly built level, with a save folder of its own and one frame run.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        PlayerState.SetAllPlayerStateFalse();
        Scenes.Install();
        SceneManager.LoadScene(1);
        Engine.Frame();
    }

    public void Dispose() => Directory.Delete(dataPath, true);

    protected static void Send(string message, float value = 0) => Scenes.Player.SendMessage(message, new InputValue(value));

    protected static void Place(float x) => Scenes.Player.transform.position = new Vector3(x, 0);

    protected static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");
}
