/*
 * Builds a high-score page for the settings carousel. Start creates one list element per scene
 * item from SceneSwitcher, stacks the elements in verticalScroll and shows a total score label.
 * The total adds each scored level's score minus that item's pair value. The label is recomputed
 * when the page is re-enabled and when the language changes. CloudSyncManager's sync-change event
 * toggles the object off and on, which recomputes it too. Touches handed over by the horizontal
 * carousel go to the vertical list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsHighScore : SettingsHorizontalScrollElement
{
    [SerializeField]
    private VerticalScroll verticalScroll;

    [SerializeField]
    private HighScoreListElement prefab;

    [SerializeField]
    private Text totalScore;

    /// <summary>
    /// One element per scene item, in scene-list order. OnEnable and RefreshText index the scene
    /// list with the same i, so the scene list must have at least this many items. The list is null
    /// until Start runs.
    /// </summary>
    List<HighScoreListElement> scoreEleemnts;

    void Start()
    {
        int finalScore = 0;
        scoreEleemnts = new List<HighScoreListElement>();

        for (int i = 0; i < SceneSwitcher.instance.GetSceneListItems().Count; i++)
        {
            HighScoreListElement element = Instantiate(prefab);
            element.SetUp(i, SceneSwitcher.instance.GetSceneListItems()[i]);
            element.gameObject.SetActive(true);
            verticalScroll.AddElements(element);

            scoreEleemnts.Add(element);

            // Example: a score of 12 with pair 9 gives 3. The next line leaves a score of 0 out of
            // the total.
            int levelScore = SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) - SceneSwitcher.instance.GetSceneListItems()[i].pair;

            finalScore += (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) != 0 ? levelScore : 0);
        }

        // Positive totals get an explicit plus sign. Zero prints as 0, and negative totals such as
        // -4 carry their own minus.
        if (finalScore > 0)
        {
            totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   +" + finalScore;
        }
        else
        {
            totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   " + finalScore;

        }


        LocalizationManager.instance.onLanguageChange += RefreshText;
        CloudSyncManager.instance.onCouldSyncedChange += RefreshOnSync;
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= RefreshText;
        CloudSyncManager.instance.onCouldSyncedChange -= RefreshOnSync;
    }

    void RefreshOnSync()
    {
        // Toggling active makes Unity run OnDisable and then OnEnable, so OnEnable rebuilds the
        // elements and the total from the synced scores.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start on first activation, while the list is still null;
        // Start does that first build.
        if (scoreEleemnts != null)
        {
            int finalScore = 0;

            for (int i = 0; i < scoreEleemnts.Count; i++)
            {
                scoreEleemnts[i].SetUp(i, SceneSwitcher.instance.GetSceneListItems()[i]);
                // Only levels with a score above 0 count toward the total here.
                if (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) > 0)
                {
                    finalScore += (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) - SceneSwitcher.instance.GetSceneListItems()[i].pair);
                }             
            }

            if (finalScore > 0)
            {
                totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   +" + finalScore;

            }
            else
            {
                totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   " + finalScore;
            }
        }

    }

    public void RefreshText()
    {
        // Unlike OnEnable, this recomputes only the label and leaves the elements as they are.
        if (scoreEleemnts != null)
        {
            int finalScore = 0;

            for (int i = 0; i < scoreEleemnts.Count; i++)
            {
                if (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) > 0)
                {
                    finalScore += (SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) - SceneSwitcher.instance.GetSceneListItems()[i].pair);
                }
            }

            if (finalScore > 0)
            {
                totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   +" + finalScore;
            }
            else
            {
                totalScore.text = LocalizationManager.instance.GetLocalizedValue("TotalScoreLabel") + "   " + finalScore;
            }
        }
    }

    public override void PassTouchToVertical(Touch touch)
    {
        verticalScroll.HandleTouch(touch);
    }
}
