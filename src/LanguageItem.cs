/// <summary>
/// One language the game offers; its texts are Resources/Localization/&lt;languageID&gt;.
/// </summary>
[System.Serializable]
public class LanguageItem
{
    public UnityEngine.SystemLanguage languageID;
}
