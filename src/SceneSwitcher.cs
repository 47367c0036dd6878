using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton of the preload scene holding the ordered level list read from
/// Resources/levels; item i is level i and its scene has the item's file name.
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
    [System.Serializable]
    class LevelList
    {
        public List<SceneListItem> levels;
    }

    public static SceneSwitcher instance;

    /// <summary>
    /// The levels' file names in list order.
    /// </summary>
    public static string[] levels;

    private List<SceneListItem> sceneList;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            sceneList = JsonUtility.FromJson<LevelList>(Resources.Load<TextAsset>("levels").text).levels;
            levels = sceneList.ConvertAll(item => item.fileName).ToArray();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public List<SceneListItem> GetSceneListItems()
    {
        return sceneList;
    }

    public int getLevelScore(string fileName)
    {
        return GamePrefManager.GetSceneScore(fileName);
    }

    public void LoadLevel(int index)
    {
        GamePrefManager.SetLastPlayedLevel(index);
        SceneManager.LoadScene(levels[index]);
    }

    /// <summary>
    /// The loaded level's index, or the last played level when no level scene is loaded.
    /// </summary>
    public int GetCurrentLevel()
    {
        int index = System.Array.IndexOf(levels, SceneManager.GetActiveScene().name);
        return index >= 0 ? index : GamePrefManager.GetLastPlayedLevel();
    }
}
