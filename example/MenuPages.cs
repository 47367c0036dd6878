using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The settings pager and the wiki, built under the persistent canvas as their scene file would be.
/// Both panels start inactive. Canvas units: the canvas root is the screen's centre.
/// </summary>
public static class MenuPages
{
    const float PageW = 1920, PageH = 880;

    // Five pages, one per indicator label: the indicator splits its 0..1 into four steps.
    static readonly string[] pageNames = { "Options", "Language", "High scores", "Achievements", "Credits" };

    public static SettingsPanel BuildSettings(Transform canvas)
    {
        RectTransform root = Kit.Rect("SettingsPanel", canvas, 0, 0, 1920, 1080);
        Kit.Image("SettingsBackground", root, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.9f);
        SettingsPanel panel = root.gameObject.AddComponent<SettingsPanel>();
        Button exit = Kit.Button("SettingsClose", root, panel.Close, 860, 480);

        // The pager: its content hangs from the view's left edge, as a left-anchored content would.
        RectTransform pager = Kit.Rect("SettingsPager", root, 0, -60, PageW, PageH);
        RectTransform content = Kit.Rect("SettingsPagerContent", Kit.Rect("SettingsPagerLeft", pager, -PageW / 2, 0, 0, 0), 0, 0, 0, PageH);

        // Options page: sound volume, intro, cloud sync and the reset.
        OptionsPanel options = Page<OptionsPanel>("OptionsPage", content, false);
        Kit.Text("SoundLabel", options.transform, "Sound", -500, 260, 200);
        // The volume is the pointer's height over the slider's origin divided by its height, so the origin
        // is its bottom: screen y 280 gives 0, 680 gives 1.
        RectTransform slider = Kit.Rect("SoundSlider", options.transform, -500, -200, 80, 400);
        RectTransform sliderArea = Kit.Image("SoundSliderArea", slider, 0, 200, 80, 400).rectTransform;
        ScaleButtonSound scale = Kit.Add<ScaleButtonSound>(slider.gameObject, "rectTransform", slider,
            "handle", Kit.Image("SoundSliderHandle", slider, 0, 0, 80, 40));
        Kit.Add<ButtonForSouind>(slider.gameObject, "soundVol", scale);
        Host.Pointer["SoundSlider"] = point =>
        {
            if (scale != null && scale.gameObject.activeInHierarchy)
            {
                Input.mousePosition = point;
                scale.SetCoordinates(new BaseEventData());
            }
        };
        Kit.Text("IntroLabel", options.transform, "Intro", -150, 150, 200);
        Button intro = Kit.Button("IntroToggle", options.transform, null, 100, 150);
        intro.onClick.AddListener(Kit.Add<ButtonForIntro>(intro.gameObject, "img", intro.GetComponent<Image>(),
            "activeSprite", Kit.Sprite("IntroOn"), "inactiveSprite", Kit.Sprite("IntroOff")).TurnIntroOnOff);
        Kit.Text("SyncLabel", options.transform, "Cloud sync", -150, 0, 200);
        Button sync = Kit.Button("SyncToggle", options.transform, null, 100, 0);
        sync.onClick.AddListener(Kit.Add<ButtonForSync>(sync.gameObject, "img", sync.GetComponent<Image>(),
            "activeSprite", Kit.Sprite("SyncOn"), "inactiveSprite", Kit.Sprite("SyncOff")).OnClick);
        ResetPanel reset = BuildReset(root, panel);
        Button resetButton = Kit.Button("ResetProgress", options.transform, reset.ShowResetPanel, 0, -250, 300);
        Kit.Text("ResetProgressLabel", resetButton.transform, "Reset progress", 0, 0, 300);

        // Language page: LanguageSettings clones one button per language into the grid.
        LanguageSettings language = Page<LanguageSettings>("LanguagePage", content, false);
        GridLayoutGroup grid = Kit.Rect("LanguageGrid", language.transform, 0, 100, 400, 200).gameObject.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(400, 100);
        Text languageButton = Kit.Text("LanguageButton", language.transform, "", 0, 100, 400, 100);
        languageButton.gameObject.AddComponent<Button>();
        languageButton.gameObject.SetActive(false);
        Kit.Set(language, "prefabButton", languageButton);
        Kit.Set(language, "grid", grid);
        language.gameObject.AddComponent<LanguageButtonNames>().grid = grid;

        // High scores: a row per level under the total.
        SettingsHighScore scores = Page<SettingsHighScore>("HighScorePage", content, true);
        HighScoreListElement row = Template<HighScoreListElement>("HighScoreRow", scores.transform, 1600, 60);
        Kit.Set(row, "background", Kit.Image("RowBackground", row.transform, 0, 0, 1600, 60));
        string[] columns = { "levelIndex", "RowIndex", "levelName", "RowName", "levelScore", "RowScore", "levelPair", "RowPar", "levelPoints", "RowPoints" };
        float[] columnX = { -700, -250, 250, 450, 650 };
        for (int i = 0; i < columns.Length; i += 2)
            Kit.Set(row, columns[i], Kit.Text(columns[i + 1], row.transform, "", columnX[i / 2], 0, i == 2 ? 600 : 160, 60));
        Kit.Set(scores, "verticalScroll", List("HighScoreList", scores.transform, -40, 1600, 760));
        Kit.Set(scores, "prefab", row);
        Kit.Set(scores, "totalScore", Kit.Text("HighScoreTotal", scores.transform, "", 0, 400, 800));

        // Achievements: a row per achievement, the flag coloured when completed.
        AchievementsPanel achievements = Page<AchievementsPanel>("AchievementsPage", content, true);
        Button service = Kit.Button("ShowAchievements", achievements.transform, achievements.ShowGameCentar, 0, 400, 400);
        AchievementTemplate achievement = Template<AchievementTemplate>("AchievementRow", achievements.transform, 1600, 80);
        Kit.Set(achievement, "flag", Kit.Image("AchievementFlag", achievement.transform, -700, 0, 60, 60));
        Kit.Set(achievement, "achivementText", Kit.Text("AchievementText", achievement.transform, "", 0, 0, 1200, 80));
        Kit.Set(achievements, "verticalScroll", List("AchievementList", achievements.transform, -40, 1600, 760));
        Kit.Set(achievements, "prefab", achievement);

        // Credits: the credits text, then two spacers, in one vertical list.
        SettingsCreditsMenu credits = Page<SettingsCreditsMenu>("CreditsPage", content, true);
        SettingsVerticalScroll creditsList = List("CreditsList", credits.transform, 0, 1600, PageH);
        Text creditsText = Kit.Text("CreditsText", credits.transform, "", 0, 0, 1600, 400);
        creditsText.fontSize = 40;
        Kit.Add<CreditsVecticalListelement>(creditsText.gameObject, "rectTransform", creditsText.rectTransform);
        var spacers = new List<CreditsVecticalListelement>();
        for (int i = 0; i < 2; i++)
        {
            RectTransform spacer = Kit.Rect("CreditsSpacer" + i, credits.transform, 0, 0, 1600, 300);
            spacers.Add(Kit.Add<CreditsVecticalListelement>(spacer.gameObject, "rectTransform", spacer));
        }
        Kit.Set(credits, "scrollText", creditsText);
        Kit.Set(credits, "bufferElementList", spacers);
        Kit.Set(credits, "verticalScroll", creditsList);

        // The indicator: one label per page; a click on a label snaps the pager to its page.
        SettingsScrollIndicator indicator = Indicator("Settings", root, 440, pageNames, 300, 40, panel.ClickedIndex);

        // Touches that begin on these never drag the pager.
        RectTransform[] buttons = { exit.GetComponent<RectTransform>(), (RectTransform)indicator.transform, sliderArea,
            intro.GetComponent<RectTransform>(), sync.GetComponent<RectTransform>(), resetButton.GetComponent<RectTransform>(),
            service.GetComponent<RectTransform>() };
        // SettingsPanel hands it every touch, so its own touch reading stays off.
        SettingsHorizontalScroll scroll = Kit.Add<SettingsHorizontalScroll>(pager.gameObject, "rectTransform", pager, "content", content, "allButtons", buttons);
        scroll.enabled = false;

        Kit.Set(panel, "indicator", indicator);
        Kit.Set(panel, "horizontalScroll", scroll);
        Kit.Set(panel, "settingsElements", new ScrollListElement[] { options, language, scores, achievements, credits });
        Kit.Set(panel, "exitButt", exit);
        root.gameObject.SetActive(false);
        return panel;
    }

    // The confirmation over the settings: confirm wipes the progress and starts over, cancel returns.
    static ResetPanel BuildReset(RectTransform settings, SettingsPanel panel)
    {
        RectTransform root = Kit.Rect("ResetPanel", settings, 0, 0, 1920, 1080);
        Kit.Image("ResetBackground", root, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.9f);
        Kit.Text("ResetQuestion", root, "Reset all progress?", 0, 150, 800);
        Text warning = Kit.Text("ResetSyncWarning", root, "Cloud sync is on: the saved game is cleared too.", 0, 60, 1200);
        ResetPanel reset = Kit.Add<ResetPanel>(root.gameObject, "settingsPanel", panel, "syncTextWarning", warning.gameObject);
        Kit.Button("ResetConfirm", root, reset.ResetProgress, -200, -150);
        Kit.Button("ResetCancel", root, reset.Close, 200, -150);
        root.gameObject.SetActive(false);
        return reset;
    }

    public static WikiPanel BuildWiki(Transform canvas)
    {
        RectTransform root = Kit.Rect("WikiPanel", canvas, 0, 0, 1920, 1080);
        Kit.Image("WikiBackground", root, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.9f);
        WikiPanel panel = root.gameObject.AddComponent<WikiPanel>();

        // The pager is sized to the screen by WikiContentLoader; its content hangs from the left edge.
        RectTransform pager = Kit.Rect("WikiPager", root, 0, 0, 1920, 1080);
        RectTransform content = Kit.Rect("WikiPagerContent", Kit.Rect("WikiPagerLeft", pager, -Screen.width / 2f, 0, 0, 0), 0, 0, 0, 1080);

        WikiEntry entry = Template<WikiEntry>("WikiEntry", root, 1920, 1080);
        Kit.Set(entry, "label", Kit.Text("WikiLabel", entry.transform, "", 0, 460, 400));
        Kit.Set(entry, "title", Kit.Text("WikiTitle", entry.transform, "", 0, 400, 1600));
        Kit.Set(entry, "textField", Kit.Text("WikiText", entry.transform, "", 0, -50, 1600, 700));

        // Sprites are looked up by the level id; the combined pages (wikiEntryType 2) have one.
        var images = new List<Sprite>();
        foreach (string id in new[] { "Level05", "Level10", "Level15", "Level20", "Level25", "Level30" })
            images.Add(Kit.Sprite(id));
        WikiImageLoader imageLoader = Kit.Add<WikiImageLoader>(Kit.Go("WikiImages", root), "wikiImages", images,
            "wikiImagesPlaceHolders", new[] { Kit.Sprite("WikiPlaceholder") });

        Button exit = Kit.Button("WikiClose", root, panel.Close, 860, 480);
        HorziontalScrollIndicator dots = (HorziontalScrollIndicator)Indicator("Wiki", root, -480, new[] { "•", "•", "•", "•", "•" }, 40, 20, null);

        WikiContentLoader loader = Kit.Add<WikiContentLoader>(pager.gameObject, "rectTransform", pager, "content", content,
            "wikiJson", Resources.Load<TextAsset>("wiki"), "exitButtonRect", exit.GetComponent<RectTransform>(),
            "entryPrefab", entry, "imageLoader", imageLoader, "dots", dots);
        Kit.Set(panel, "exitButt", exit);
        Kit.Set(panel, "wikiContent", loader);
        root.gameObject.SetActive(false);
        return panel;
    }

    static T Page<T>(string name, Transform content, bool verticalList) where T : SettingsHorizontalScrollElement
    {
        RectTransform rect = Kit.Rect(name, content, 0, 0, PageW, PageH);
        return Kit.Add<T>(rect.gameObject, "rectTransform", rect, "hasVecticalList", verticalList);
    }

    // An inactive list item to clone (a prefab).
    static T Template<T>(string name, Transform parent, float w, float h) where T : ScrollListElement
    {
        RectTransform rect = Kit.Rect(name, parent, 0, 0, w, h);
        rect.gameObject.SetActive(false);
        return Kit.Add<T>(rect.gameObject, "rectTransform", rect);
    }

    // A vertical list whose content hangs from the view's top edge.
    static SettingsVerticalScroll List(string name, Transform parent, float y, float w, float h)
    {
        RectTransform view = Kit.Rect(name, parent, 0, y, w, h);
        RectTransform content = Kit.Rect(name + "Content", Kit.Rect(name + "Top", view, 0, h / 2, 0, 0), 0, 0, w, 0);
        return Kit.Add<SettingsVerticalScroll>(view.gameObject, "rectTransform", view, "content", content);
    }

    // Labels in a horizontal layout that the indicator slides and fades (the Wiki one is the dots).
    static SettingsScrollIndicator Indicator(string name, Transform parent, float y, string[] labels, float w, float spacing, System.Action<int> click)
    {
        RectTransform rect = Kit.Rect(name + "Indicator", parent, 0, y, 1920, 80);
        RectTransform content = Kit.Rect(name + "IndicatorContent", rect, 0, 0, 0, 80);
        content.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = spacing;
        var texts = new List<Text>();
        for (int i = 0; i < labels.Length; i++)
        {
            Text text = Kit.Text(name + "Option" + i, content, labels[i], i * (w + spacing), 0, w, 80);
            int page = i;
            if (click != null)
                text.gameObject.AddComponent<Button>().onClick.AddListener(() => click(page));
            texts.Add(text);
        }
        SettingsScrollIndicator indicator = click != null ? rect.gameObject.AddComponent<SettingsScrollIndicator>() : rect.gameObject.AddComponent<HorziontalScrollIndicator>();
        Kit.Set(indicator, "content", content);
        Kit.Set(indicator, "optionsList", texts);
        return indicator;
    }
}

/// <summary>
/// Scene glue for the language page: names the buttons that LanguageSettings clones from one template
/// after their language ("LanguageEnglish", "LanguageGerman") and lays them down the grid, as the
/// grid's layout would.
/// </summary>
public class LanguageButtonNames : MonoBehaviour
{
    public GridLayoutGroup grid;

    void LateUpdate()
    {
        List<LanguageItem> list = LocalizationManager.instance.languageList;
        if (grid.transform.childCount < list.Count)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            RectTransform button = (RectTransform)grid.transform.GetChild(i);
            button.name = "Language" + list[i].languageID;
            button.anchoredPosition = new Vector2(0, -i * grid.cellSize.y);
        }
        enabled = false;
    }
}
