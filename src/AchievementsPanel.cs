/*
 * Settings page listing every achievement in a vertical scroll. Start clones the hidden prefab
 * once for each ID below COUNT, so row i belongs to ID i. Refresh re-runs SetUp on every row when
 * the panel is enabled again or the language changes. Touches are passed on to the vertical
 * scroll.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsPanel : SettingsHorizontalScrollElement
{
    [SerializeField]
    private VerticalScroll verticalScroll;
    [SerializeField]
    private AchievementTemplate prefab;

    private List<AchievementTemplate> achievemtList;

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        // OnEnable can run before Start has built the list, so there is nothing to refresh yet.
        if (achievemtList == null)
        {
            return;
        }

        for (int i = 0; i < achievemtList.Count; i++)
        {
            // Relies on the list order from Start, where row i was created for ID i.
            AchievementManager.AchievementID achID = (AchievementManager.AchievementID)i;
            achievemtList[i].SetUp(achID, AchievementManager.instance.IsTaskCompleted(achID));
        }
    }

    void Start()
    {
        achievemtList = new List<AchievementTemplate>();
        // The template stays hidden and only its clones are shown.
        prefab.gameObject.SetActive(false);
        for (int i = 0; i < (int)AchievementManager.AchievementID.COUNT; i++)
        {
            AchievementManager.AchievementID achID = (AchievementManager.AchievementID)i;
            var entry = Instantiate<AchievementTemplate>(prefab);
            entry.SetUp(achID, AchievementManager.instance.IsTaskCompleted(achID));
            entry.gameObject.SetActive(true);
            verticalScroll.AddElements(entry);
            achievemtList.Add(entry);
        }
        LocalizationManager.instance.onLanguageChange += Refresh;
    }

    private void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= Refresh;
    }

    public override void PassTouchToVertical(Touch touch)
    {
        verticalScroll.HandleTouch(touch);
    }

    public void ShowGameCentar()
    {
        AchievementManager.instance.ShowAchievements();
    }
}
