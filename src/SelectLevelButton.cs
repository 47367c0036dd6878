/*
 * One node of the level-select path. SetUp stores the zero-based level ID and the click callback,
 * and shows the number 1-based. The owning scroll then applies one of three looks: current with a
 * highlighted frame, active, or locked. Clicked forwards the level ID only if the last look
 * applied was current or active. The name is localized from SceneSwitcher.levels and reloaded on
 * each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelButton : ScrollListElement
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text levelName;
    [SerializeField]
    private Color unlockedColor;
    [SerializeField]
    private Color lockedColor;
    [SerializeField]
    private Image frame;
    [SerializeField]
    private Image nextLine;
    [SerializeField]
    private Sprite defaultFrame;
    [SerializeField]
    private Sprite highlightedFrame;
    private int levelID;
    private System.Action<int> onClick;
    private bool buttonActive;

    public void SetUp(int levelID, System.Action<int> onClick)
    {
        this.onClick = onClick;
        // Example: ID 0 shows "1".
        levelText.text = "" + (levelID + 1);
        this.levelID = levelID;
        ReloadText();
    }

    void Start()
    {
        LocalizationManager.instance.onLanguageChange += ReloadText;
        // SetUp reloads the name too, so whichever of the two runs later sets it from the stored
        // levelID.
        ReloadText();
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= ReloadText;
    }


    public void ReloadText()
    {
        levelName.text = LocalizationManager.instance.GetLocalizedValue(SceneSwitcher.levels[levelID]);
    }

    public void SetAsCurrent(bool finished)
    {
        frame.sprite = highlightedFrame;
        frame.color = unlockedColor;
        levelText.color = unlockedColor;
        // The line toward the next level is lit only when this level is finished.
        nextLine.color = finished ? unlockedColor : lockedColor;
        levelName.color = unlockedColor;
        buttonActive = true;
    }

    public void SetAsActive(bool lastActive)
    {
        frame.sprite = defaultFrame;
        frame.color = unlockedColor;
        levelText.color = unlockedColor;
        // SetAsCurrent leaves transition and interactable as they were; only this method and
        // SetAsLocked set them.
        button.transition = Selectable.Transition.None;
        // lastActive marks the furthest unlocked level, whose line toward the next level is drawn
        // locked.
        nextLine.color = lastActive ? lockedColor : unlockedColor;
        levelName.color = unlockedColor;
        button.interactable = true;
        buttonActive = true;
    }

    public void SetAsLocked()
    {
        frame.sprite = defaultFrame;
        frame.color = lockedColor;
        levelText.color = lockedColor;
        button.transition = Selectable.Transition.None;
        button.interactable = false;
        nextLine.color = lockedColor;
        levelName.color = lockedColor;
        buttonActive = false;
    }

    public void SetAsLast()
    {
        // Hides the line after the final level; nothing in this class shows it again.
        nextLine.gameObject.SetActive(false);
    }

    public override void Clicked()
    {
        // Checks buttonActive and not button.interactable, because SetAsCurrent does not touch
        // interactable.
        if (!buttonActive)
        {
            return;
        }

        if (onClick != null)
        {
            onClick(levelID);
        }
    }
}
