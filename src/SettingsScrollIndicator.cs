/*
 * Drives a strip of option labels from one value, currentPos in 0..1. Every frame the content
 * slides left by an amount interpolated across four options. Each label is then faded by its
 * distance from the content's anchor point. A language change can alter label widths, so a
 * coroutine rebuilds the layout over several frames and reapplies the position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsScrollIndicator : MonoBehaviour
{
    [SerializeField]
    private RectTransform content;

    [SerializeField]
    private List<Text> optionsList;

    /// <summary>
    /// Distance at which a label reaches its minimum alpha of 0.2.
    /// </summary>
    private float maxDistance = 300f;

    [Range(0, 1)]
    public float currentPos;

    float spacing;

    float magicFactor = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Gap between options, read from the content's HorizontalLayoutGroup, which must be
        // present.
        spacing = content.GetComponent<HorizontalLayoutGroup>().spacing;

        LocalizationManager.instance.onLanguageChange += reloadTextDelay;
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= reloadTextDelay;
    }

    void reloadTextDelay()
    {
        StartCoroutine(reloadText());
    }

    /// <summary>
    /// Each step waits for the end of the frame and forces a layout rebuild so the new text widths
    /// are used. It then nudges currentPos and reapplies position and fades. The nudges add up to
    /// +0.01.
    /// </summary>
    IEnumerator reloadText()
    {
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        currentPos += 0.01f;
        SetForCurrentPos();
        SetElements(currentPos);

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        currentPos += 0.01f;
        SetForCurrentPos();
        SetElements(currentPos);

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        currentPos -= 0.01f;
        SetForCurrentPos();
        SetElements(currentPos);

        yield return new WaitForEndOfFrame();
        currentPos += 0.02f;
        SetForCurrentPos();
        SetElements(currentPos);

        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        currentPos -= 0.02f;
        SetForCurrentPos();
        SetElements(currentPos);

    }

    // Update is called once per frame
    void Update()
    {
        SetForCurrentPos();
        SetElements(currentPos);
    }

    /// <summary>
    /// Each quarter of currentPos moves past one option's width plus spacing, so optionsList needs
    /// at least four entries. Example: widths 200 and 150, spacing 20 and currentPos 0.375 give x =
    /// -(220 + 0.5 × 170) = -305.
    /// </summary>
    void SetForCurrentPos()
    {
        if (currentPos < 0.25f)
        {
            content.anchoredPosition = new Vector2(-(currentPos / 0.25f) * (optionsList[0].rectTransform.sizeDelta.x + spacing), content.anchoredPosition.y);
        }
        else if (currentPos >= 0.25f && currentPos < 0.5f)
        {
            content.anchoredPosition = new Vector2(-((optionsList[0].rectTransform.sizeDelta.x + spacing) + (currentPos - 0.25f) / 0.25f * (optionsList[1].rectTransform.sizeDelta.x + spacing)), content.anchoredPosition.y);
        }
        else if (currentPos >= 0.5f && currentPos < 0.75f)
        {
            content.anchoredPosition = new Vector2(-((optionsList[0].rectTransform.sizeDelta.x + optionsList[1].rectTransform.sizeDelta.x + 2 * spacing) + (currentPos - 0.5f) / 0.25f * (optionsList[2].rectTransform.sizeDelta.x + spacing)), content.anchoredPosition.y);
        }
        else if (currentPos >= 0.75f)
        {
            content.anchoredPosition = new Vector2(-((optionsList[0].rectTransform.sizeDelta.x + optionsList[1].rectTransform.sizeDelta.x + optionsList[2].rectTransform.sizeDelta.x + 3 * spacing) + (currentPos - 0.75f) / 0.25f * (optionsList[3].rectTransform.sizeDelta.x + spacing)), content.anchoredPosition.y);
        }
    }

    void SetElements(float pos)
    {
        foreach (var item in optionsList)
        {

            float distance = Mathf.Abs(item.rectTransform.anchoredPosition.x + content.anchoredPosition.x);

            // Lerp clamps its fraction, so a label at the anchor is opaque and one 300 or more
            // away stays at 0.2.
            float alpha = Mathf.Lerp(1, 0.2f, distance / maxDistance);

            item.color = new Color(1, 1, 1, alpha);

        }

    }
}
