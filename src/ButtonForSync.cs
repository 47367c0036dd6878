/*
 * Toggle for the iCloud sync preference. A click flips the stored flag and redraws the sprite from
 * it, and OnEnable redraws the sprite each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonForSync : MonoBehaviour
{
    [SerializeField]
    private Image img;
    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private Sprite inactiveSprite;

    void OnEnable()
    {
        SetButton();
    }

    public void OnClick()
    {
        GamePrefManager.setICloudEnabled(!GamePrefManager.iCloudEnabled());
        SetButton();
    }

    private void SetButton()
    {
        if (GamePrefManager.iCloudEnabled())
        {
            img.sprite = activeSprite;
        }
        else
        {
            img.sprite = inactiveSprite;
        }
    }
}
