/*
 * Muffles and quiets music that opens up while a door is open. It subscribes to the door's open
 * and close actions and to the glass breaking. Each switch fades cutoff and volume from their
 * current values, and after the glass breaks the music stays loud until ResetState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class SomaMusicController : ResetableGameObject
{
    [SerializeField]
    SwitchDoorController switchDoorController;

    [SerializeField]
    GlassController glassController;


    AudioLowPassFilter lowPassFilter;
    AudioSource audioSource;
    bool glassBroken;

    float minimumCutoff;
    float minimumVolume;
    [Range(0,1), SerializeField]
    float maxVolume;

    [Range(0,22000), SerializeField]
    float maxCuttOff;
    // Use this for initialization
    void Start()
    {

        lowPassFilter = GetComponent<AudioLowPassFilter>();
        audioSource = GetComponent<AudioSource>();
        switchDoorController.openAction += OpenDoor;
        switchDoorController.closeAction += CloseDoor;
        glassController.glassBroken += GlassBroken;
        // The inspector values present at Start become the muffled levels that quiet fades and
        // resets return to.
        minimumCutoff = lowPassFilter.cutoffFrequency;
        minimumVolume = audioSource.volume;
        glassBroken = false;
        // Integer Range excludes its maximum, so playback starts at a whole second from 42 to 64.
        audioSource.time = UnityEngine.Random.Range(42, 65);

    }

    public override void ResetState()
    {
        // A fade still running or waiting would overwrite the reset values.
        StopAllCoroutines();
        audioSource.volume = minimumVolume;
        lowPassFilter.cutoffFrequency = minimumCutoff;
        lowPassFilter.enabled = true;
        glassBroken = false;
        audioSource.time = UnityEngine.Random.Range(42, 65);
    }

    void CloseDoor()
    {
        if (!glassBroken)
        {
            SwitchMusic(false);
        }
    }
    void OpenDoor()
    {
        SwitchMusic(true);

    }

    /// <summary>
    /// Fades over 0.5 from the current values, so an interrupted fade continues smoothly. Opening
    /// starts at once, while closing waits 1.2 first. At the end the exact targets are set, and the
    /// filter is disabled when loud and enabled when quiet.
    /// </summary>
    void SwitchMusic(bool loud)
    {
        if (glassBroken)
        {
            return;
        }

        float startFrequency = lowPassFilter.cutoffFrequency;
        float endFrequency = loud ? maxCuttOff : minimumCutoff;
        float deltaFequency = endFrequency - startFrequency;

        float startVolume = audioSource.volume;
        float endVolume = loud ? maxVolume : minimumVolume;
        float delVolume = endVolume - startVolume;

        StartCoroutine(animateValue(0.5f, (float movePerc) =>
        {
            lowPassFilter.cutoffFrequency = startFrequency + deltaFequency * movePerc;
            audioSource.volume = startVolume + delVolume * movePerc;
        }
        , () =>
        {
            lowPassFilter.cutoffFrequency = endFrequency;
            audioSource.volume = endVolume;
            lowPassFilter.enabled = !loud;
        },
        loud ? 0 : 1.2f));
    }

    void GlassBroken()
    {
        // A closing fade that still waits for its delay would muffle the music again after this
        // one, so fades in progress are stopped. The switch runs before the flag is set, because
        // SwitchMusic does nothing once glassBroken is true.
        StopAllCoroutines();
        SwitchMusic(true);
        glassBroken = true;
    }

    /// <summary>
    /// After the delay, each frame maps the elapsed share through the shared curve: with moveTime
    /// 0.5, 0.25 in evaluates at 0.5. The loop ends once the share exceeds 1, then finished runs.
    /// </summary>
    public IEnumerator animateValue(float moveTime, Action<float> update, Action finished = null, float delay = 0)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        float startTime = Time.time;
        float timePerc;
        while ((timePerc = (Time.time - startTime) / moveTime) <= 1)
        {
            float movePerc = Commons.CommonConstants.SMOOTH_ANIMATION_CURVE.Evaluate(timePerc);
            update(movePerc);
            yield return null;
        }
        if (finished != null)
        {
            finished();
        }
    }
}
