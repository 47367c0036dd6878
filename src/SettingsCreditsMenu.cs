/*
 * Settings page showing the localized credits in a vertical scroll. Start puts the credits text
 * first, then the buffer elements set in the Inspector, and hands that list to the scroll. The
 * text is reloaded on each language change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsCreditsMenu : SettingsHorizontalScrollElement
{
    [SerializeField]
    private Text scrollText;
    [SerializeField]
    private List<CreditsVecticalListelement> bufferElementList;
    [SerializeField]
    private VerticalScroll verticalScroll;

    void Start()
    {
        LocalizationManager.instance.onLanguageChange += ReloadText;
        ReloadText();

        List<ScrollListElement> scrollElements = new List<ScrollListElement>();
        scrollElements.Add(scrollText.GetComponent<ScrollListElement>());
        bufferElementList.ForEach((b) => { scrollElements.Add(b); });
        verticalScroll.SetElements(scrollElements);
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= ReloadText;
    }

    private void ReloadText()
    {
        scrollText.text = LocalizationManager.instance.GetLocalizedValue("endGameCredits");
        // Forces a layout pass at once, so the new text size is available right away and not only
        // at the next layout update.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollText.rectTransform);
    }

    public override void PassTouchToVertical(Touch touch)
    {
        verticalScroll.HandleTouch(touch);
    }
}
