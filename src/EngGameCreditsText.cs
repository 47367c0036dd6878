/*
 * Plays the end-game sequence. StartEndGameLines types seven localized lines letter by letter,
 * fitting the typing into a given total time. SetUpScrollCredits tweens the localized credits text
 * upward, then calls ScrolCreditsEnd, which resets the last played level and runs
 * afterEndCorutine. That coroutine fades in the logo, waits, and calls LoadFirstLevel.
 * LoadFirstLevel shows a story splash whose callback loads level 0, then deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EngGameCreditsText : MonoBehaviour {

    private string endGameLineKey = "GameEnd";
    [SerializeField]
    private Text endGame;
    [SerializeField]
    private Text scrollCredits;

    private List<string> endGameLines;
    public const string endGameCreditsKey = "endGameCredits";

    private float delayBetweenLetters;
    private float lineFadeoutTime = 1;
    private float delatBeforeFadout = 1;
    private float delatAfterFadout = 0.35f;
    private Coroutine endScrollCoroutineFinish;

    [SerializeField]
    private CanvasGroup logoCanvas;
    public void StartEndGameLines(float time)
    {
        gameObject.SetActive(true);
        endGameLines = new List<string>();
        // Keys are endGameLineKey followed by 0 to 6.
        for (int i = 0; i < 7; i++)
        {
            endGameLines.Add(LocalizationManager.instance.GetLocalizedValue(endGameLineKey + i));
        }
        CalculateSpeed(time);
        StartCoroutine(animateText());
    }

    private void CalculateSpeed(float totalTime)
    {
        int lettersCount = 0;
        for (int i = 0; i < endGameLines.Count; i++)
        {
            for (int j = 0; j < endGameLines[i].Length; j++)
            {
                if (endGameLines[i][j] == ' ' || endGameLines[i][j] == '\n')
                                continue;
                lettersCount++;
            }
        }
        // Each line has a fixed overhead of 1 + 1 + 0.35 = 2.35 s, or 16.45 s for seven lines. The
        // remainder is spread over the counted letters. For example, a 40 s total with 470 letters
        // gives (40 − 16.45) / 470 ≈ 0.05 s per letter.
        delayBetweenLetters = (totalTime - endGameLines.Count*(delatBeforeFadout + lineFadeoutTime + delatAfterFadout)) / lettersCount;
        Debug.Log("COUNT =" + lettersCount);
    }

    private static System.Action pf;

    private IEnumerator animateText()
    {
        endGame.gameObject.SetActive(true);
        for (int i = 0; i < endGameLines.Count; i++)
        {
            endGame.text = string.Empty;
            // A zero-duration cross-fade makes the text fully visible at once, undoing the
            // previous line's fade-out.
            endGame.CrossFadeAlpha(1, 0, true);
            for (int j = 0; j < endGameLines[i].Length; j++)
            {
                endGame.text += endGameLines[i][j];
                // Spaces and newlines are appended without a wait, matching how CalculateSpeed
                // leaves them out of the letter count.
                if (endGameLines[i][j] == ' ' || endGameLines[i][j] == '\n')
                    continue;
                yield return new WaitForSeconds(delayBetweenLetters);
            }
            // The finished line holds for delatBeforeFadout, and the last line gets an extra 4.5
            // s. It then fades over lineFadeoutTime, followed by a short gap.
            yield return new WaitForSeconds(delatBeforeFadout);
            if (i == endGameLines.Count - 1)
            {
                yield return new WaitForSeconds(4.5f);
            }
            endGame.CrossFadeAlpha(0, lineFadeoutTime, true);
            yield return new WaitForSeconds(lineFadeoutTime + delatAfterFadout);

        }
        endGame.gameObject.SetActive(false);
    }

    public void SetUpScrollCredits(float time)
    {
        scrollCredits.gameObject.SetActive(true);
        scrollCredits.text = LocalizationManager.instance.GetLocalizedValue(endGameCreditsKey);
        // The layout is rebuilt so sizeDelta reflects the new text's height before the scroll
        // distance is computed from it.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollCredits.rectTransform);

        TweenPos tp = scrollCredits.GetComponent<TweenPos>();
        tp.from = Vector2.zero;
        // The text travels twice its height plus 400. A height of 1500 gives a target of 3400
        // units up.
        tp.to = Vector2.up * (scrollCredits.rectTransform.sizeDelta.y * 2 + 400);
        tp.time = time;

        tp.Play(ScrolCreditsEnd);
    }

    public void ScrolCreditsEnd()
    {
        GamePrefManager.SetLastPlayedLevel(0);
        // The coroutine is kept so that LoadFirstLevel can stop it if the level is loaded earlier.
        endScrollCoroutineFinish = StartCoroutine(afterEndCorutine());
    }

    public void LoadFirstLevel()
    {
        // Stopping the pending coroutine keeps it from calling LoadFirstLevel a second time.
        if (endScrollCoroutineFinish != null)
            StopCoroutine(endScrollCoroutineFinish);

        logoCanvas.alpha = 0;
        InGameGui.instance.SetUpStorySplash(true, 0, () =>
        {
            SceneSwitcher.instance.LoadLevel(0);
        }, ColorConsts.MenuColor.dark,false);
        // Deactivating the object also stops any coroutines still running on this component.
        gameObject.SetActive(false);
    }

    private IEnumerator afterEndCorutine()
    {
        scrollCredits.gameObject.SetActive(false);

        float t = 0;
        float startTime = Time.time;
        while(t < 1)
        {
            logoCanvas.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
            // The logo fades in over 1.2 s and then stays for 5 s before the first level loads.
            t = (Time.time - startTime) / 1.2f;
        }
        logoCanvas.alpha = 1;
        yield return new WaitForSeconds(5);
        LoadFirstLevel();

    }
}
