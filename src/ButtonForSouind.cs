/*
 * Binds the sound slider: Awake puts the handle at the saved volume and sends each slider change
 * to SoundManager.SetVolume.
 */
using UnityEngine;

public class ButtonForSouind : MonoBehaviour
{
    [SerializeField]
    private ScaleButtonSound soundVol;


    void Awake()
    {
        SetButton();
        soundVol.posChange = SetVol;
    }

    private void SetButton()
    {
        soundVol.SetPos(GamePrefManager.GetSoundVol());
    }

    private void SetVol(float vol)
    {
        SoundManager.SetVolume(vol);
    }
}
