/*
 * One row of the high-score table. SetUp shows the 1-based index, the localized level name, the
 * stored score, item.pair and the gap between score and pair, treating a score of 0 as not played.
 * The saved index is used again to reload the name on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreListElement : ScrollListElement
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text levelIndex;
    [SerializeField]
    private Text levelName;
    [SerializeField]
    private Text levelScore;
    [SerializeField]
    private Text levelPair;
    [SerializeField]
    private Text levelPoints;
    private int index;

    public override void Clicked()
    {
    }

    void Start()
    {
        LocalizationManager.instance.onLanguageChange += ReloadText;
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= ReloadText;
    }

    public void ReloadText()
    {
        // The name is read through the stored index into the scene list, not from the item passed
        // to SetUp.
        levelName.text = LocalizationManager.instance.GetLocalizedValue(SceneSwitcher.instance.GetSceneListItems()[index].fileName);
    }

    public void SetUp(int index, SceneListItem item)
    {
        // Only rows with an even index draw a background, giving alternating stripes.
        background.enabled = index % 2 == 0;

        // D2 pads to two digits, so index 0 shows "01" and index 11 shows "12".
        levelIndex.text = (index + 1).ToString("D2");
        this.index = index;
        ReloadText();

        // A score of 0 or less leaves the score cell blank.
        if (SceneSwitcher.instance.getLevelScore(item.fileName) > 0)
        {
            levelScore.text = "" + SceneSwitcher.instance.getLevelScore(item.fileName);
        }
        else
        {
            levelScore.text = "";
        }

        levelPair.text = "" + item.pair;

        // Example: with pair 5, a score of 7 shows "+2", a score of 4 shows "-1" and a score of 5
        // shows "0", while a score of 0 shows "-".
        var pointsCalc = SceneSwitcher.instance.getLevelScore(item.fileName) - item.pair;
        if (SceneSwitcher.instance.getLevelScore(item.fileName) == 0)
        {
            levelPoints.text = "-";
        }
        else
        {
            if (pointsCalc > 0)
            {
                levelPoints.text = "+" + pointsCalc;
            }
            else
            {
                levelPoints.text = "" + pointsCalc;
            }
        }
    }
}
