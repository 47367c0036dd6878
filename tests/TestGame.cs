using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh data folder, and steps the engine loop.
/// </summary>
public static class TestGame
{
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "golf-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Starts the preload scene; with prepare, preferences can be written before anything runs.
    public static void Boot(string dataFolder = null, Action prepare = null)
    {
        Engine.Reset();
        PlayerPrefs.Folder = dataFolder ?? NewDataFolder();
        prepare?.Invoke();
        Host.Start();
    }

    // Boots with the intro off and waits until the level is playable (input returned).
    public static void PlayLevel(string level = "Level01", Action prepare = null)
    {
        Boot(null, () =>
        {
            GamePrefManager.SetShouldPlayIntro(false);
            prepare?.Invoke();
        });
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "Level01", 30));
        if (level != "Level01")
        {
            SceneManager.LoadScene(level);
            Assert.True(Until(() => SceneManager.GetActiveScene().name == level, 2));
        }
        Assert.True(Until(InputFree, 30));
    }

    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.FRAME)
        {
            if (condition())
                return true;
            Host.Frame();
        }
        return condition();
    }

    public static bool InputFree()
    {
        InputManager input = UnityEngine.Object.FindObjectOfType<InputManager>();
        return input != null && Kit.Get<object>(input, "inputState").ToString() == "FREE";
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
