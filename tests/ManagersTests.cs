/*
 * Checks how start-up merges a cloud save with the local scores. The cloud copy is written through
 * the Play Games saved-game API, and the game is then booted again on the same data folder, so
 * local preferences survive each restart.
 */
using System.Text;
using GooglePlayGames;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The persistent managers of the preload scene: scores and cloud sync.
/// </summary>
public class ManagersTests
{
    static void WriteCloud(string json)
    {
        // Opens the saved game named scores and overwrites it with the JSON as UTF-8 bytes; the
        // commit result is ignored.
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

        // The lower score wins for each level: Level01 takes the cloud's 2 over the local 5,
        // Level02 keeps the local 3 over the cloud's 9, and Level03 comes only from the cloud.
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
