/*
 * One row of the achievements list: SetUp tints the flag dark orange when the achievement is
 * completed, light gray when not, and fills the text from localization.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementTemplate : ScrollListElement
{
    [SerializeField]
    private Text achivementText;
    [SerializeField]
    private Image flag;

    public override void Clicked()
    {

    }


    public void SetUp(AchievementManager.AchievementID achiID, bool completed)
    {
        if(completed)
        {
            flag.color = ColorConsts.darkOrange;
        }
        else
        {
            flag.color = ColorConsts.lightGray;
        }

        // The key is "Achievement" followed by the enum value's name.
        achivementText.text = LocalizationManager.instance.GetLocalizedValue("Achievement" + achiID);
    }
}
