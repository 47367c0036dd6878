/*
 * Confirmation dialog for wiping game progress. ShowResetPanel fades it in, disables the settings
 * panel behind it and shows a warning when iCloud sync is on; Close undoes this. ResetProgress
 * reports totals to analytics first, then stops the radio, clears saved progress, pushes the
 * cleared levels to the cloud and resets the game.
 */
using UnityEngine;

public class ResetPanel : FadePanel
{
    [SerializeField]
    private SettingsPanel settingsPanel;
    [SerializeField]
    private GameObject syncTextWarning;

    public void ShowResetPanel()
    {
        AnayliticManager.ReportScreenVisit("reset_panel");
        syncTextWarning.SetActive(GamePrefManager.iCloudEnabled());
        gameObject.SetActive(true);
        FadeInContent(null);
        settingsPanel.enabled = false;
    }

    public void ResetProgress()
    {
        // The totals must be read before the reset erases the scores. Example: scores 7 and 4 on
        // levels with pair 5, plus one unplayed level, give scorePoints 1 (2 + -1) and
        // levlesPlayed 2.
        int scorePoints = 0;
        int levlesPlayed = 0;
        for (int i = 0; i < SceneSwitcher.instance.GetSceneListItems().Count; i++)
        {
            var levelPoints = SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) - SceneSwitcher.instance.GetSceneListItems()[i].pair;
            scorePoints += SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) == 0 ? 0 : levelPoints;
            if (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) != 0)
            {
                levlesPlayed++;
            }
        }

        AnayliticManager.ReportGameProgresReset(scorePoints, levlesPlayed);

        Radio.instance.StopRadio();

        GamePrefManager.ResetGameProgress(SceneSwitcher.levels);

        CloudSyncManager.instance.SetAllLevesToCloud();

        DontDestroyCanvas.ResetingGame();
    }

    public void Close()
    {
        settingsPanel.enabled = true;
        gameObject.SetActive(false);
    }
}
