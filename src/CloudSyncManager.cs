using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Persistent singleton of the preload scene that keeps the level scores in a saved game while the
/// cloud-sync toggle is on. The saved game holds every level's score as JSON.
/// </summary>
public class CloudSyncManager : MonoBehaviour
{
    [System.Serializable]
    class CloudScores
    {
        public List<LevelScore> scores = new List<LevelScore>();
    }

    [System.Serializable]
    class LevelScore
    {
        public string fileName;
        public int score;
    }

    private const string saveName = "scores";

    public static CloudSyncManager instance;

    public bool dataInSync { get; private set; }

    public event System.Action onCouldSyncedChange;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetAsSynced()
    {
        dataInSync = true;
    }

    /// <summary>
    /// Keeps the best (lowest non-zero) score of the cloud and the local one for each level, writes
    /// the merged set back, then reports the sync. A failed step marks sync as done without a merge.
    /// </summary>
    public void SyncData()
    {
        if (!GamePrefManager.iCloudEnabled())
        {
            SetAsSynced();
            return;
        }
        Open(meta => PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(meta, (status, data) =>
        {
            if (!CommonTypesUtil.StatusIsSuccess(status))
            {
                SetAsSynced();
                return;
            }
            // An unwritten save is empty.
            if (data.Length > 0)
            {
                foreach (LevelScore cloud in JsonUtility.FromJson<CloudScores>(Utils.FromBytes(data)).scores)
                {
                    int local = GamePrefManager.GetSceneScore(cloud.fileName);
                    if (cloud.score > 0 && (local <= 0 || cloud.score < local))
                    {
                        GamePrefManager.SetSceneScore(cloud.fileName, cloud.score);
                    }
                }
            }
            Commit(meta, () =>
            {
                SetAsSynced();
                if (onCouldSyncedChange != null)
                {
                    onCouldSyncedChange();
                }
            });
        }));
    }

    /// <summary>
    /// Overwrites the cloud scores with the local ones, e.g. after a progress reset.
    /// </summary>
    public void SetAllLevesToCloud()
    {
        if (GamePrefManager.iCloudEnabled())
        {
            Open(meta => Commit(meta, null));
        }
    }

    private void Open(System.Action<SavedGameMetadata> onOpened)
    {
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName, (status, meta) =>
        {
            if (CommonTypesUtil.StatusIsSuccess(status))
            {
                onOpened(meta);
            }
            else
            {
                SetAsSynced();
            }
        });
    }

    private void Commit(SavedGameMetadata meta, System.Action onDone)
    {
        CloudScores all = new CloudScores();
        foreach (string level in SceneSwitcher.levels)
        {
            all.scores.Add(new LevelScore { fileName = level, score = GamePrefManager.GetSceneScore(level) });
        }
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(meta, Utils.ToBytes(JsonUtility.ToJson(all)), (status, newMeta) =>
        {
            if (onDone != null)
            {
                onDone();
            }
        });
    }
}
