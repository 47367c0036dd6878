/*
 * Builds full-screen, snapping horizontal pages of wiki entries, one per scene, from a JSON asset,
 * up to the first scene without a positive score. Inicalize adds only pages beyond those already
 * built, so repeated calls extend the list. RefreshContent re-applies scores to existing pages.
 * Both run again on every cloud sync, and Update feeds the scroll fraction to the dots indicator.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class WikiContentLoader : SwipeScrollHorizontal
{

    [SerializeField]
    TextAsset wikiJson;

    [SerializeField]
    private RectTransform exitButtonRect;

    [SerializeField]
    WikiEntry entryPrefab;

    [SerializeField]
    WikiImageLoader imageLoader;

    [SerializeField]
    private HorziontalScrollIndicator dots;

    List<WikiEntry> entryes;

    bool started;

    [Serializable]
    class EntryJson
    {
        public List<SceneEntry> wikiEntrys;
    }

    [Serializable]
    class SceneEntry
    {
        public string id;
        public List<int> unlocks;
    }

    EntryJson json;


    protected override bool IsFullscreenAndSnap()
    {
        return true;
    }


    void Start()
    {
        // The subscription starts in Start and is removed in OnDestroy.
        CloudSyncManager.instance.onCouldSyncedChange+= RefreshUIOnSync;
    }

    void OnDestroy()
    {
        CloudSyncManager.instance.onCouldSyncedChange-= RefreshUIOnSync;
    }

    private void RefreshUIOnSync()
    {
        Inicalize();
        RefreshContent();
    }

    public void Inicalize()
    {
        buttonRects = new RectTransform[] { exitButtonRect };

        if (entryes == null)
        {
            entryes = new List<WikiEntry>();
        }

        Vector2 size = new Vector2(Screen.width, Screen.height);
        // The screen size is divided by the canvas scale factor so each page fills the screen in
        // canvas units.
        rectTransform.sizeDelta = size / CanvasScalerScript.scaleFactor;


        int shownCount = 0;

        string jsonText = wikiJson.text;
        json = JsonUtility.FromJson<EntryJson>(jsonText);
        
        // Becomes the index of the first scene with a score of 0 or less, so that scene still gets
        // a page; if every scene is scored, it is the last index. For example, scores 3, 1, 0, 2
        // give 2, so pages are built for scenes 0 to 2. An empty list leaves it at -1.
        int unlockedCount = SceneSwitcher.instance.GetSceneListItems().Count-1;
        for (int levelIndex = 0; levelIndex < SceneSwitcher.instance.GetSceneListItems().Count; levelIndex++)
        {
            if(SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[levelIndex].fileName) <= 0)
            {
                unlockedCount = levelIndex;
                break;
            }
            if(levelIndex == SceneSwitcher.instance.GetSceneListItems().Count-1)
            {
                unlockedCount = levelIndex;
            }
        }


        // Starting at entryes.Count keeps earlier pages and appends only the new ones. Pages
        // follow scene-list order, and the JSON entry is matched by id.
        for (int levelIndex = entryes.Count; levelIndex < json.wikiEntrys.Count && levelIndex <= unlockedCount; levelIndex++)
        {

            // In a demo build, pages stop at NUM_OF_DEMO_LEVELS.
            if (Utils.isDemoBuild() && levelIndex >= Utils.NUM_OF_DEMO_LEVELS)
            {
                break;
            }

            WikiEntry newEntry = Instantiate(entryPrefab);

            SceneListItem sceneItem = SceneSwitcher.instance.GetSceneListItems()[levelIndex];

            SceneEntry wikieEntry = json.wikiEntrys.Find(p => p.id == sceneItem.fileName);

            // A scene with no matching JSON id still gets a page added to the scroller, but it is
            // not initialized. Every page is put in entryes, so entryes follows the scene list.
            if (sceneItem != null && wikieEntry != null)
            {
                newEntry.Inicalize(levelIndex, sceneItem, SceneSwitcher.instance.getLevelScore(wikieEntry.id), wikieEntry.unlocks);
                newEntry.gameObject.SetActive(true);
                shownCount++;
            }
            entryes.Add(newEntry);

            newEntry.SetSize(rectTransform.sizeDelta);

            AddElements(newEntry);
        }

        started = true;

        // Snaps to the page of the furthest unlocked scene.
        SnapToElementInstant(unlockedCount);
    }

    public void RefreshContent()
    {

        // Re-applies scores to entries already built, matched to scenes by position; a page without
        // a JSON entry stays as it is.
        for (int levelIndex = 0; levelIndex < json.wikiEntrys.Count && levelIndex < entryes.Count; levelIndex++)
        {

            WikiEntry entry = entryes[levelIndex];

            SceneListItem sceneItem = SceneSwitcher.instance.GetSceneListItems()[levelIndex];

            SceneEntry wikieEntry = json.wikiEntrys.Find(p => p.id == sceneItem.fileName);

            if (sceneItem != null && wikieEntry != null)
            {
                entry.Inicalize(levelIndex, sceneItem, SceneSwitcher.instance.getLevelScore(wikieEntry.id), wikieEntry.unlocks);
            }
        }
    }

    void Update()
    {
        base.Update();
        // For example, content 3000 wide in a 1000 view, anchored at -1000, gives 0.5. Content no
        // wider than the view gives 0.
        if (content.sizeDelta.x - rectTransform.sizeDelta.x > 0)
        {
            dots.currentPos = Mathf.Clamp(-content.anchoredPosition.x / (content.sizeDelta.x - rectTransform.sizeDelta.x), 0, 1);
        }
        else
        {
            dots.currentPos = 0;
        }
    }
}
