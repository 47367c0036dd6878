/*
 * Exercises the in-game menu by booting into a level with seeded scores and clicking controls by
 * object name. FindButton and TextOf search all loaded objects on each call; FindButton yields
 * null when no name matches, while TextOf throws. OpenMenu waits for the MenuOpenClose button to
 * become interactable before the click and again after it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The in-game menu: level select, settings pages, progress reset, wiki and radio.
/// </summary>
public class MenuTests
{
    static Button FindButton(string name) =>
        Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);

    static string TextOf(string name) =>
        Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;

    // Opens the menu once the level gives input, and waits for the camera to reach it.
    static void OpenMenu()
    {
        Assert.True(TestGame.Until(() => FindButton("MenuOpenClose").interactable, 5));
        Host.Run("click MenuOpenClose");
        Assert.True(TestGame.Until(() => FindButton("MenuOpenClose").interactable, 5));
    }

    [Fact]
    public void LevelSelectShowsCurrentOpenAndLockedLevelsAndLoadsOnlyOpenOnes()
    {
        TestGame.PlayLevel("Level01", () => GamePrefManager.SetSceneScore("Level01", 3));
        OpenMenu();
        // Sorting by the levelID field makes index i the entry one place after i in level order,
        // with 30 entries in all.
        SelectLevelButton[] items = Object.FindObjectsOfType<SelectLevelButton>().OrderBy(b => Kit.Get<int>(b, "levelID")).ToArray();
        Assert.Equal(30, items.Length);
        // With Level01 scored, the current entry shows its highlighted frame, the next level is
        // open and the one after stays locked.
        Assert.Equal(Kit.Get<Sprite>(items[0], "highlightedFrame"), Kit.Get<Image>(items[0], "frame").sprite);
        Assert.True(Kit.Get<bool>(items[1], "buttonActive"));
        Assert.False(Kit.Get<bool>(items[2], "buttonActive"));

        // Level i sits 320 px right of the current one.
        Host.Run("tap 1600 540");
        Host.Wait(1);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Host.Run("tap 1280 540");
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Level02", 3));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        // A fast fling to the left carries the list to its last level.
        OpenMenu();
        // Pulling 1600 px in only 3 steps makes a fast fling. After 3 seconds, the slot nearest
        // the middle must be the last one, index 29.
        Host.Run("touch 1800 540");
        Host.Run("move 200 540 3");
        Host.Run("release");
        Host.Wait(3);
        Assert.Equal(items.Length - 1, TestGame.Find<SelectLevelScroll>().CalculateNearestToMiddle());
    }

    [Fact]
    public void SettingsShowTotalScoreAndFollowAndKeepLanguage()
    {
        TestGame.PlayLevel("Level01", () =>
        {
            GamePrefManager.SetSceneScore("Level01", 3);
            GamePrefManager.SetSceneScore("Level02", 5);
        });
        OpenMenu();
        Host.Run("click MenuSettings");
        Host.Wait(0.5f);
        Assert.Equal("Total score   +3", TextOf("HighScoreTotal"));

        // Switching to German relabels the total at once, and the first row name then begins with
        // Erster.
        Host.Run("click LanguageGerman");
        Assert.Equal("Gesamtpunkte   +3", TextOf("HighScoreTotal"));
        Assert.StartsWith("Erster", TextOf("RowName"));

        // The indicator centres the label of the page shown, the fourth one too.
        Host.Run("click SettingsOption3");
        Host.Wait(1);
        // An alpha of 1, to three decimals, means the fourth page's label is fully shown.
        Assert.Equal(1, Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == "SettingsOption3").color.a, 3);

        // The language is kept after a restart.
        TestGame.Boot(PlayerPrefs.Folder);
        Assert.True(TestGame.Until(TestGame.InputFree, 60));
        OpenMenu();
        Host.Run("click MenuSettings");
        Assert.Equal("Gesamtpunkte   +3", TextOf("HighScoreTotal"));
    }

    [Fact]
    public void ResetProgressWipesScoresAndStartsOver()
    {
        TestGame.PlayLevel("Level01", () =>
        {
            GamePrefManager.SetSceneScore("Level01", 3);
            GamePrefManager.SetSceneScore("Level02", 5);
        });
        OpenMenu();
        Host.Run("click MenuSettings");
        Host.Run("click ResetProgress");
        Host.Run("click ResetConfirm");
        // Confirming leads to the Menu scene within 2 seconds with both scores at zero, and then
        // on to Level01.
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Menu", 2));
        Assert.Equal(0, GamePrefManager.GetSceneScore("Level01"));
        Assert.Equal(0, GamePrefManager.GetSceneScore("Level02"));
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Level01", 30));
    }

    [Fact]
    public void WikiParagraphOpensWhenItsScoreIsReached()
    {
        TestGame.PlayLevel("Level01", () => GamePrefManager.SetSceneScore("Level01", 5));
        OpenMenu();
        Host.Run("click MenuWiki");
        string first = TextOf("WikiText");
        // At a score of 5 the text still holds † marks. A better score of 4 must leave fewer of
        // them and show the Level01_wiki_1 paragraph.
        Assert.Contains("†", first);

        Host.Run("click WikiClose");
        Host.Wait(0.5f);
        GamePrefManager.SetSceneScore("Level01", 4);
        Host.Run("click MenuWiki");
        string better = TextOf("WikiText");
        Assert.True(better.Split('†').Length < first.Split('†').Length);
        Assert.Contains(LocalizationManager.instance.GetLocalizedValue("Level01_wiki_1"), better);
    }

    [Fact]
    public void WikiWithoutAnEntryForALevelKeepsOnePageForEachLevel()
    {
        TestGame.PlayLevel("Level01", () =>
        {
            GamePrefManager.SetSceneScore("Level01", 5);
            GamePrefManager.SetSceneScore("Level02", 4);
            GamePrefManager.SetSceneScore("Level03", 3);
        });
        OpenMenu();
        // The wiki data has no entry for the second level.
        WikiContentLoader wiki = Kit.Get<WikiContentLoader>(Kit.Get<WikiPanel>(TestGame.Find<MainMenu>(), "wikiPanel"), "wikiContent");
        // Cuts the Level02 object and its trailing comma out of the wiki JSON, then puts the
        // edited asset into the loader before the wiki is opened.
        string json = Resources.Load<TextAsset>("wiki").text.Replace("{\"id\":\"Level02\",\"unlocks\":[7,5,3]},", "");
        Kit.Set(wiki, "wikiJson", new TextAsset(json));
        Host.Run("click MenuWiki");
        Host.Run("click WikiClose");
        Host.Wait(0.5f);
        Host.Run("click MenuWiki");

        // Pages for Level01 to Level04, the first without a score; the third is Level03's.
        Assert.Equal(4, Kit.Get<RectTransform>(wiki, "content").childCount);
        WikiEntry third = Kit.Get<List<WikiEntry>>(wiki, "entryes")[2];
        Assert.Equal(LocalizationManager.instance.GetLocalizedValue("Level03"), Kit.Get<Text>(third, "title").text);
    }

    [Fact]
    public void RadioMovesToNextSongWhenOneEndsAndWrapsBackFromFirst()
    {
        TestGame.PlayLevel();
        OpenMenu();
        Host.Run("click MenuRadio");
        Host.Wait(0.5f);
        RadioPlayer radio = TestGame.Find<RadioPlayer>();
        AudioSource source = Kit.Get<AudioSource>(radio, "audioSource");
        Host.Run("click RadioPlay");
        Assert.True(source.isPlaying);
        // Play starts at the first song, index 0.
        Assert.Equal(0, Kit.Get<int>(radio, "current"));

        // Closed, the radio plays on into the next song.
        Host.Run("click RadioClose");
        // Waiting the clip's length plus half a second lets the first song end while the panel is
        // closed.
        Host.Wait(source.clip.length + 0.5f);
        Assert.Equal(1, Kit.Get<int>(radio, "current"));
        Assert.True(source.isPlaying);

        Host.Run("click MenuRadio");
        Host.Wait(0.5f);
        // Two steps back from index 1 reach 0 and then wrap round to index 2.
        Host.Run("click RadioPrev");
        Host.Run("click RadioPrev");
        Assert.Equal(2, Kit.Get<int>(radio, "current"));
        Assert.True(source.isPlaying);
        // The preference shouldBePlaying must hold the string true while the radio plays.
        Assert.Equal("true", PlayerPrefs.GetString("shouldBePlaying", "false"));
    }
}
