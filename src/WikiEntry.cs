/*
 * Fills one wiki page: the title and a 1-based label come from localization, then each paragraph
 * is either shown in full or replaced by an unlock hint and a blacked-out copy, depending on its
 * unlock value and the level score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class WikiEntry : ScrollListElement
{

    [SerializeField]
    Text textField;

    /// <summary>
    /// Every hidden character except a newline becomes this symbol.
    /// </summary>
    char blackoutChar = '†';

    [SerializeField]
    Text title;

    [SerializeField]
    Text label;

    public enum EntryType { text, image, combined };

    public EntryType entryType { get; private set; }

    public string entryText { get; private set; }

    public bool showImage { get; private set; }

    public void Inicalize(int index, SceneListItem sceneItem, int levelScore, List<int> unlock)
    {

        title.text = LocalizationManager.instance.GetLocalizedValue(sceneItem.fileName).Replace('\n', ' ');
        // Index 0 gives the label text followed by " 1:".
        label.text = LocalizationManager.instance.GetLocalizedValue("EntryLabel") + " " + (index + 1) + ":";

        showImage = false;
        entryText = string.Empty;
        entryType = sceneItem.wikiEntryType;

        for (int paragraph = 0; paragraph < unlock.Count; paragraph++)
        {

            textField.color = ColorConsts.darkWhite;

            // The paragraph text is looked up under the scene file name + "_wiki_" + paragraph
            // index.
            string key = sceneItem.fileName + "_wiki_" + paragraph;
            string wiki = LocalizationManager.instance.GetLocalizedValue(key);

            // A paragraph shows when its unlock value is at least the score and the score is
            // positive. With unlocks 3, 2, 1 and score 2, paragraphs 0 and 1 show and paragraph 2
            // is hidden. A score of 0 hides them all.
            if (unlock[paragraph] >= levelScore && levelScore > 0)
            {
                entryText += wiki + "\n\n";
            }
            else
            {
                // The hidden form starts with a rich-text header giving the unlock value between
                // slashes.
                entryText += "<i><color=#ffffffbb>/" + unlock[paragraph] + " " + LocalizationManager.instance.GetLocalizedValue("UnlockWikiLabel") + "/</color></i>\n";

                for (int charIndex = 0; charIndex < wiki.Length; charIndex++)
                {
                    // Newlines are kept so the blacked-out text has the same line breaks as the
                    // real text.
                    if (wiki[charIndex] == '\n')
                    {
                        entryText += wiki[charIndex];
                    }
                    else
                    {
                        entryText += blackoutChar;
                    }
                }
                entryText += "\n\n";

            }
        }

        // For a combined entry the image shows with the last paragraph, on the same condition.
        if (entryType == EntryType.combined)
        {
            if (unlock[unlock.Count - 1] >= levelScore && levelScore > 0)
            {
                showImage = true;
            }
        }

        textField.text = entryText;

    }

    public float GetHeight()
    {
        // Valid only after Inicalize has set the text.
        return textField.preferredHeight;
    }
    public override void Clicked()
    {
    }
}
