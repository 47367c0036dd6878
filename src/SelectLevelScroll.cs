/*
 * Horizontal level-select strip. SetUp fills it with one SelectLevelButton for each scene list
 * item and sizes it to the screen in canvas units. Refresh then finds the furthest reachable level
 * from the stored scores and gives each button its current, active or locked look. FadeIn and
 * FadeOut fade the whole strip through a CanvasGroup, and each one stops the fade already running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectLevelScroll : SwipeScrollHorizontal
{
    [SerializeField]
    private bool unlockAll;
    [SerializeField]
    private SelectLevelButton levelPrefab;
    private List<SelectLevelButton> buttonList;
    [SerializeField]
    private CanvasGroup canvasGroup;
    private Coroutine fadeCoroutine;

    protected override bool IsFullscreenAndSnap()
    {
        return false;
    }

    public void SetUp(System.Action<int> callback)
    {
        buttonRects = InGameGui.instance.buttonLisctForScrolls;


        buttonList = new List<SelectLevelButton>();

        // Screen pixels divided by the canvas scale factor give canvas units; 1920×1080 at factor
        // 2 gives 960×540.
        rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / CanvasScalerScript.scaleFactor;
        // itemIndex rises in step with i, so button IDs match scene list indices.
        int itemIndex = 0;
        for (int i = 0; i < SceneSwitcher.instance.GetSceneListItems().Count; i++)
        {
            SelectLevelButton myButton = Instantiate(levelPrefab);
            AddElements(myButton);
            buttonList.Add(myButton);
            myButton.gameObject.SetActive(true);
            myButton.SetUp(itemIndex++, callback);
        }

        Refresh();
    }

    public void Refresh()
    {
        // currentMaxLevel becomes the first level without a positive score, or the last index if
        // every level has one. Example: scores 5, 3, 0, 2 give 2, and the scored level at index 3
        // stays locked.
        int currentMaxLevel = 0;
        for (int i = 0; i < SceneSwitcher.instance.GetSceneListItems().Count; i++)
        {
            bool hasNoScore = SceneSwitcher.instance.getLevelScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName) <= 0;
            if (hasNoScore)
            {
                currentMaxLevel = i;
                break;
            }

            if (i == SceneSwitcher.instance.GetSceneListItems().Count - 1)
            {
                currentMaxLevel = i;
            }
        }

        // Demo builds cap it at the last demo level; with NUM_OF_DEMO_LEVELS 5 the cap is index 4.
        if (Utils.isDemoBuild() && currentMaxLevel >= Utils.NUM_OF_DEMO_LEVELS)
        {
            currentMaxLevel = Utils.NUM_OF_DEMO_LEVELS - 1;
        }

        for (int i = 0; i < buttonList.Count; i++)
        {
            SelectLevelButton myButton = buttonList[i];
            bool shouldDrawLine = i < SceneSwitcher.instance.GetSceneListItems().Count - 1;
            bool isCurrentLevel = i == SceneSwitcher.instance.GetCurrentLevel();
            // When currentMaxLevel is the last index, every level counts as unlocked and finished,
            // even if the last level has no score.
            bool isUnlocked = i <= currentMaxLevel || currentMaxLevel == buttonList.Count - 1;
            bool isFinished = i <= currentMaxLevel - 1 || currentMaxLevel == buttonList.Count - 1;

            // The current level takes this look before the unlocked check, so it is never drawn
            // locked.
            if (isCurrentLevel)
            {
                myButton.SetAsCurrent(isFinished);
            }
            else if (isUnlocked)
            {
                // i == currentMaxLevel marks the furthest reachable level, whose outgoing line is
                // drawn locked.
                myButton.SetAsActive(i == currentMaxLevel);
            }
            else
            {
                myButton.SetAsLocked();
            }

            if (!shouldDrawLine)
            {
                myButton.SetAsLast();
            }
        }
    }

    public void FadeOut(System.Action callback = null)
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        // The callback runs only if this fade finishes, so a FadeIn started meanwhile stops it.
        fadeCoroutine = StartCoroutine(fadeINOUT(0.35f, 1, 0, 0, callback));
    }

    public void FadeIn()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(fadeINOUT(0.35f, 0, 1, 0.5f, null));
    }

    public IEnumerator fadeINOUT(float animationTime, float from, float to, float delay = 0.0f, System.Action callback = null)
    {
        canvasGroup.alpha = from;
        // Alpha is set to from before the delay, so FadeIn hides the strip at once and waits 0.5 s
        // before fading in.
        yield return new WaitForSeconds(delay);
        var t = 0.0f;
        var startTime = Time.time;
        while (t < 1.0f)
        {
            canvasGroup.alpha = Mathf.Lerp(from, to, t);
            yield return null;
            t = (Time.time - startTime) / animationTime;
        }
        // Time-based t can stop short of 1 inside the loop, so alpha is set exactly to the target
        // here.
        canvasGroup.alpha = to;
        if (callback != null)
        {
            callback();
        }
    }
}
