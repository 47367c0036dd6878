/*
 * Toggle for the saved play-intro preference. Each press flips the stored value and then reads it
 * again to pick the sprite, so the image always matches what is stored, including on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonForIntro : MonoBehaviour
{
    [SerializeField]
    private Image img;
    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private Sprite inactiveSprite;

    void Awake()
    {
        SetButton();
    }

    public void TurnIntroOnOff()
    {
        GamePrefManager.SetShouldPlayIntro(!GamePrefManager.GetShouldPlayIntro());
        SetButton();
    }

    private void SetButton()
    {
        if (GamePrefManager.GetShouldPlayIntro())
        {
            img.sprite = activeSprite;
        }
        else
        {
            img.sprite = inactiveSprite;
        }
    }
}
