/*
 * Settings page with one button in a grid for each entry in LocalizationManager's language list.
 * Start builds the buttons in list order and labels each with its localized name. The current
 * language is drawn fully opaque and the others at half alpha. A click switches the language and
 * recolors every button by index, so languageButtons and languageList must keep the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettings : SettingsHorizontalScrollElement
{
    [SerializeField]
    private Text prefabButton;
    [SerializeField]
    private GridLayoutGroup grid;
    private const string languageKey = "Language";
    private List<Text> languageButtons;

    /// <summary>
    /// Both states are white and differ only in alpha, 1 against 0.5.
    /// </summary>
    private Color activeColor = new Color(1, 1, 1, 1.0f);
    private Color inActiveColor = new Color(1, 1, 1, 0.5f);

    void Start()
    {
        languageButtons = new List<Text>();

        for (int i = 0; i < LocalizationManager.instance.languageList.Count; i++)
        {
            Text languageButton = Instantiate(prefabButton);

            // Declared inside the loop, so each click listener captures its own language and not
            // the last one.
            SystemLanguage language = LocalizationManager.instance.languageList[i].languageID;

            // The label key is the SystemLanguage name plus "Language", for example
            // "EnglishLanguage".
            languageButton.text = LocalizationManager.instance.GetLocalizedValue(language.ToString() + languageKey);

            if (language == LocalizationManager.instance.currentLanguage)
            {
                languageButton.color = activeColor;
            }
            else
            {
                languageButton.color = inActiveColor;
            }

            languageButton.GetComponent<Button>().onClick.AddListener(() => { ChangeLanguage(language); });
            languageButton.transform.SetParent(grid.transform);
            languageButton.gameObject.SetActive(true);
            languageButtons.Add(languageButton);
        }
    }

    public void ChangeLanguage(SystemLanguage newLanguage)
    {
        // Clicking the language that is already active returns before LocalizationManager is
        // called.
        if (newLanguage == LocalizationManager.instance.currentLanguage)
        {
            return;
        }

        LocalizationManager.instance.ChangeLanguage(newLanguage);

        // Buttons are compared with currentLanguage after the change, not with newLanguage, so the
        // highlight follows what the manager actually set.
        for (int i = 0; i < LocalizationManager.instance.languageList.Count; i++)
        {
            SystemLanguage language = LocalizationManager.instance.languageList[i].languageID;

            if (language == LocalizationManager.instance.currentLanguage)
            {
                languageButtons[i].color = activeColor;
            }
            else
            {
                languageButtons[i].color = inActiveColor;
            }
        }
    }
}
