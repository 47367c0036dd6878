using UnityEngine;

/// <summary>
/// Saved preferences and progress. A level's best score is stored under its file name; 0 means the
/// level was never finished. Every write is saved at once.
/// </summary>
public static class GamePrefManager
{
    private const string introKey = "shouldPlayIntro";
    private const string soundVolKey = "soundVol";
    private const string cloudKey = "iCloudEnabled";
    private const string lastPlayedKey = "lastPlayedLevel";
    private const string rateUsKey = "scoreForRateUs";

    public static int GetSceneScore(string fileName)
    {
        return PlayerPrefs.GetInt(fileName, 0);
    }

    public static void SetSceneScore(string fileName, int score)
    {
        SetInt(fileName, score);
    }

    /// <summary>
    /// The intro plays until the player turns it off.
    /// </summary>
    public static bool GetShouldPlayIntro()
    {
        return PlayerPrefs.GetInt(introKey, 1) == 1;
    }

    public static void SetShouldPlayIntro(bool play)
    {
        SetInt(introKey, play ? 1 : 0);
    }

    public static bool IsIntroEverWritten()
    {
        return PlayerPrefs.HasKey(introKey);
    }

    public static float GetSoundVol()
    {
        return PlayerPrefs.GetFloat(soundVolKey, 1);
    }

    public static void SetSoundVol(float vol)
    {
        PlayerPrefs.SetFloat(soundVolKey, vol);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Cloud sync is off until the player turns it on.
    /// </summary>
    public static bool iCloudEnabled()
    {
        return PlayerPrefs.GetInt(cloudKey, 0) == 1;
    }

    public static void setICloudEnabled(bool enabled)
    {
        SetInt(cloudKey, enabled ? 1 : 0);
    }

    public static int GetLastPlayedLevel()
    {
        return PlayerPrefs.GetInt(lastPlayedKey, 0);
    }

    public static void SetLastPlayedLevel(int level)
    {
        SetInt(lastPlayedKey, level);
    }

    public static void ClearScoreForRateUs()
    {
        SetInt(rateUsKey, 0);
    }

    /// <summary>
    /// Deletes the scores of the given levels and the last played level.
    /// </summary>
    public static void ResetGameProgress(string[] levels)
    {
        foreach (string level in levels)
        {
            PlayerPrefs.DeleteKey(level);
        }
        PlayerPrefs.DeleteKey(lastPlayedKey);
        PlayerPrefs.Save();
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
