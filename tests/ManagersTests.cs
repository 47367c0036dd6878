using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The persistent managers of the preload scene: level list, scores, languages and cloud sync.
/// </summary>
public class ManagersTests
{
    [Fact]
    public void LevelListNamesTheLevelsThatLoad()
    {
        TestGame.Boot();
        Assert.True(TestGame.Until(() => SceneSwitcher.instance != null, 1));
        var items = SceneSwitcher.instance.GetSceneListItems();
        Assert.Equal(30, items.Count);
        Assert.Equal(items.ConvertAll(i => i.fileName).ToArray(), SceneSwitcher.levels);

        SceneSwitcher.instance.LoadLevel(3);
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == items[3].fileName, 1));
        Assert.Equal(3, SceneSwitcher.instance.GetCurrentLevel());
        Assert.Equal(3, GamePrefManager.GetLastPlayedLevel());
    }

    [Fact]
    public void LanguageChangeRaisesEventAndIsKept()
    {
        string data = TestGame.NewDataFolder();
        TestGame.Boot(data);
        LocalizationManager loc = LocalizationManager.instance;
        string english = loc.GetLocalizedValue("Level01");
        int raised = 0;
        loc.onLanguageChange += () => raised++;

        loc.ChangeLanguage(SystemLanguage.German);

        Assert.Equal(1, raised);
        Assert.Equal(SystemLanguage.German, loc.currentLanguage);
        Assert.NotEqual(english, loc.GetLocalizedValue("Level01"));
        TestGame.Boot(data);
        Assert.Equal(SystemLanguage.German, LocalizationManager.instance.currentLanguage);
    }

    static void WriteCloud(string json)
    {
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("scores", (status, meta) =>
            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(meta, Encoding.UTF8.GetBytes(json), (s, m) => { }));
    }

    [Fact]
    public void StartUpSyncKeepsBestScoreOfCloudAndLocalOnlyWhenSyncIsOn()
    {
        string data = TestGame.NewDataFolder();
        TestGame.Boot(data, () => GamePrefManager.setICloudEnabled(true));
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Menu", 5));
        string cloud = "{\"scores\":[{\"fileName\":\"Level01\",\"score\":2},{\"fileName\":\"Level02\",\"score\":9},{\"fileName\":\"Level03\",\"score\":4}]}";
        WriteCloud(cloud);
        GamePrefManager.SetSceneScore("Level01", 5);
        GamePrefManager.SetSceneScore("Level02", 3);

        TestGame.Boot(data);
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Menu", 5));

        Assert.Equal(2, GamePrefManager.GetSceneScore("Level01"));
        Assert.Equal(3, GamePrefManager.GetSceneScore("Level02"));
        Assert.Equal(4, GamePrefManager.GetSceneScore("Level03"));

        // With the toggle off, a changed cloud copy leaves the local scores alone.
        WriteCloud(cloud.Replace(":2}", ":1}"));
        GamePrefManager.setICloudEnabled(false);
        TestGame.Boot(data);
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Menu", 5));
        Assert.Equal(2, GamePrefManager.GetSceneScore("Level01"));
    }
}
