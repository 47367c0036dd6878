using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Language picker. Buttons are created in the same order as the language list, so the indexes
/// match.
/// </summary>
public class LanguageSettings : SettingsHorizontalScrollElement
{
    [SerializeField]
    private Text prefabButton;
    [SerializeField]
    private GridLayoutGroup grid;
    private const string languageKey = "Language";
    private List<Text> allLanguages;

    private Color activeColor = new Color(1, 1, 1, 1.0f);
    private Color inActiveColor = new Color(1, 1, 1, 0.5f);

    void Start()
    {
        allLanguages = new List<Text>();

        for (int i = 0; i < LocalizationManager.instance.languageList.Count; i++)
        {
            Text tempButton = Instantiate(prefabButton);

            // A copy is made in each iteration so each listener keeps its own language.
            SystemLanguage tempLanguage = LocalizationManager.instance.languageList[i].languageID;

            tempButton.text = LocalizationManager.instance.GetLocalizedValue(tempLanguage.ToString() + languageKey);

            if (tempLanguage == LocalizationManager.instance.currentLanguage)
            {
                tempButton.color = activeColor;
            }
            else
            {
                tempButton.color = inActiveColor;
            }

            tempButton.GetComponent<Button>().onClick.AddListener(() => { ChangeLanguage(tempLanguage); });
            tempButton.transform.SetParent(grid.transform);
            tempButton.gameObject.SetActive(true);
            allLanguages.Add(tempButton);
        }
    }

    public void ChangeLanguage(SystemLanguage newLanguage)
    {
        // Picking the language already in use does nothing.
        if (newLanguage == LocalizationManager.instance.currentLanguage)
        {
            return;
        }

        LocalizationManager.instance.ChangeLanguage(newLanguage);

        for (int i = 0; i < LocalizationManager.instance.languageList.Count; i++)
        {
            SystemLanguage tempLanguage = LocalizationManager.instance.languageList[i].languageID;

            if (tempLanguage == LocalizationManager.instance.currentLanguage)
            {
                allLanguages[i].color = activeColor;
            }
            else
            {
                allLanguages[i].color = inActiveColor;
            }
        }
    }
}
