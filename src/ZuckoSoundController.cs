/*
 * Plays the character's sounds on three AudioSources, with clips fetched from SoundManager by
 * SoundType. The primary source carries the breathing, walking and flight loops plus the swing,
 * landing, cheer and angry one-shots, so each new primary sound cuts off the last. The secondary
 * carries shot preparation and ball hits, and the low-priority source carries the power tone while
 * aiming.
 */
using UnityEngine;

public class ZuckoSoundController : MonoBehaviour {

    [SerializeField]
    private AudioSource audioSourcePrimary;
    [SerializeField]
    private AudioSource audioSourceSecondary;
    [SerializeField]
    private AudioSource audioSourceLowPriority;

    /// <summary>
    /// Ranges onto which PlayGeiger maps the 0..1 power for volume and pitch.
    /// </summary>
    private readonly float minVolLowPrio = 0.2f;
    private readonly float maxVolLowPrio = 0.7f;
    private readonly float minSpeedLowPrio = 0.5f;
    private readonly float maxSpeedLowPrio = 1.5f;
    private readonly float walikingVolume = 0.4f;
    private readonly float breathingVolume = 0.5f;

    /// <summary>
    /// Breathing loops on the primary source until another primary sound replaces it.
    /// </summary>
    public void PlayIdle()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoBreathe);
        audioSourcePrimary.volume = breathingVolume;
        audioSourcePrimary.loop = true;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play();
    }

    /// <summary>
    /// Take-off uses the same looping flight sound as hovering.
    /// </summary>
    public void PlayStartFlight()
    {
        PlayInFlight();
    }

    public void PlayInFlight()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoFlightFlyingLoop);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = true;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play();
    }

    /// <summary>
    /// Play with an argument delays the start by that many samples, as the swing methods below also
    /// do.
    /// </summary>
    public void PlayFlightLanding()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoFlightLanding);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play(22050);
    }

    public void PlayBallHit()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoBallHit);
        audioSourceSecondary.volume = 1;
        audioSourceSecondary.loop = false;
        audioSourceSecondary.clip = clip;
        audioSourceSecondary.Play();
    }

    /// <summary>
    /// The swing variants differ only in clip and start delay; the put, low-angle and medium
    /// variants share one clip.
    /// </summary>
    public void PlaySwingToBallStrong()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoBallSwingStrong);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play(26460);
    }

    public void PlaySwingToBallPut()
    {
            Debug.Log("PLAY SOUND LOW SWING");
        var clip = SoundManager.GetClip(SoundType.ZuckoBallSwingPut);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play(33075);
    }

    public void PlaySwingToBallLowAngle()
    {
            Debug.Log("PLAY SOUND LOW SWING");
        var clip = SoundManager.GetClip(SoundType.ZuckoBallSwingPut);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play(57330);
    }

    public void PlaySwingToBallMedium()
    {
            Debug.Log("PLAY SOUND LOW SWING");
        var clip = SoundManager.GetClip(SoundType.ZuckoBallSwingPut);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play(39690);
    }

    public void PlayStartWalking()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoWalkingLoop);
        audioSourcePrimary.volume = walikingVolume;
        audioSourcePrimary.loop = true;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play();
    }

    /// <summary>
    /// Stops the primary source outright, which also silences whatever loop or one-shot it held.
    /// </summary>
    public void PlayStopWalking()
    {
        audioSourcePrimary.volume = walikingVolume;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.Stop();
    }

    public void PlayPrepareForShot()
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoBallPrepareToHit);
        audioSourceSecondary.volume = 1;
        audioSourceSecondary.loop = false;
        audioSourceSecondary.clip = clip;
        audioSourceSecondary.Play();
    }

    public void StopGeiger()
    {
        audioSourceLowPriority.Stop();
    }

    /// <summary>
    /// Volume and pitch follow power linearly: power 0.5 gives volume 0.2 + 0.5 × 0.5 = 0.45 and
    /// pitch 1.0. The clip restarts only after the last one has ended, so repeated drag calls
    /// retune it instead of retriggering it. A power above 1 pushes both values past their ranges.
    /// </summary>
    public void PlayGeiger(float power)
    {
        var clip = SoundManager.GetClip(SoundType.ZuckoBallPowerMed);
        audioSourceLowPriority.volume = minVolLowPrio + (maxVolLowPrio - minVolLowPrio) * power;
        audioSourceLowPriority.loop = false;
        audioSourceLowPriority.clip = clip;
        audioSourceLowPriority.pitch = minSpeedLowPrio + (maxSpeedLowPrio - minSpeedLowPrio) * power;
        if(!audioSourceLowPriority.isPlaying)
            audioSourceLowPriority.Play();
    }

    public void PlayHappyAnim()
    {
        var clip = SoundManager.GetClip(SoundType.CheerAnimation);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play();
    }

    public void PlayAngryAnim()
    {
        SoundType type;
        // Random.Range with ints excludes the upper bound, so one of the four angry clips is
        // picked with equal odds.
        switch (Random.Range(0, 4))
        {
            case 0:
                type = SoundType.AngryAnimation;
                break;
            case 1:
                type = SoundType.AngryAnimation1;
                break;
            case 2:
                type = SoundType.AngryAnimation2;
                break;
            case 3:
                type = SoundType.AngryAnimation3;
                break;
            default:
                type = SoundType.AngryAnimation;
                break;
        }

        var clip = SoundManager.GetClip(type);
        audioSourcePrimary.volume = 1;
        audioSourcePrimary.loop = false;
        audioSourcePrimary.clip = clip;
        audioSourcePrimary.Play();
    }

}
