using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene names the game loads, each with its builder: the preload scene, the menu, one generic
/// course for every level of the level list, and the end scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register(DontDestroyCanvas.PRELOAD_SCENE, Gui.BuildPreload);
        SceneManager.Register("Menu", Gui.BuildMenu);
        SceneManager.Register(LevelController.END_SCENE, EndScene.Build);
        using JsonDocument list = JsonDocument.Parse(Resources.Load<TextAsset>("levels").text);
        foreach (JsonElement item in list.RootElement.GetProperty("levels").EnumerateArray())
        {
            string level = item.GetProperty("fileName").GetString();
            SceneManager.Register(level, () => Course.Build(level));
        }
    }
}
