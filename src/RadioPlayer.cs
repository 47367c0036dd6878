/*
 * A music panel that plays clips in a shuffled order and keeps the play/pause buttons, timer and
 * volume visuals in sync with an AudioSource. It also stores in PlayerPrefs whether playback
 * should be running. Start builds the shuffle, and OnEnable matches the UI to what the source is
 * already doing. Update either refreshes the display or, when the source sits stopped at time zero
 * while playback is wanted, advances to the next track. The control methods share current, which
 * indexes songIndexes rather than songs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RadioPlayer : FadePanel
{
    [SerializeField] private Text timer;
    [SerializeField] private CircleFill visualTimer;
    [SerializeField] private HalfCircleFill visualVolume;
    [SerializeField] private Text albumName;
    [SerializeField] private Text songName;
    [SerializeField] private Scrollbar volumeControl;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private List<AudioClip> songs;
    [SerializeField] private Button playButton;
    [SerializeField] private Button pauseButton;

    private float songDuration;
    private int current;
    /// <summary>
    /// A permutation of 0..songs.Count-1. songIndexes[current] selects the clip.
    /// </summary>
    private int[] songIndexes;
    /// <summary>
    /// Mirrors the stored preference. While it is true, Update restarts playback with the next
    /// track.
    /// </summary>
    private bool shouldBePlaying;

    void Start()
    {
        current = 0;
        string storedString = PlayerPrefs.GetString("shouldBePlaying", "false");
        // Boolean.Parse accepts "true" or "false" in any letter case and throws on any other
        // stored text.
        shouldBePlaying = Boolean.Parse(storedString);

        songIndexes = new int[songs.Count];

        List<int> possibleValues = new List<int>();
        for(int i = 0; i < songIndexes.Length; i++)
        {
            possibleValues.Add(i);
        }

        // Draws without replacement from the values still left, so each index appears exactly
        // once. For 3 songs the result might be [2,0,1].
        for(int i = 0; i < songIndexes.Length; i++)
        {
            int addIndex = UnityEngine.Random.Range(0, possibleValues.Count);
            int addValue = possibleValues[addIndex];

            possibleValues.RemoveAt(addIndex);
            songIndexes[i] = addValue;
        }
    }

    void OnEnable()
    {
        if(audioSource.clip != null)
        {
            // Maps the loaded clip back to its shuffled position. A clip that is not in songs
            // gives -1 from both lookups, so the next PlayNext lands on position 0.
            current = Array.IndexOf(songIndexes, songs.IndexOf(audioSource.clip));
            songDuration = audioSource.clip.length;
        }

        if (audioSource.isPlaying)
        {
            playButton.gameObject.SetActive(false);
            pauseButton.gameObject.SetActive(true);
        }
        else
        {
            playButton.gameObject.SetActive(true);
            pauseButton.gameObject.SetActive(false);
        }

        volumeControl.value = audioSource.volume;
        visualVolume.SetUp(volumeControl.value);
    }

    void Update()
    {
        if (audioSource.isPlaying)
        {
            var currentpos = audioSource.time;
            // Fraction of the track played so far, running from 0 toward 1.
            visualTimer.SetUp(currentpos / songDuration);

            // Shows the time remaining, rounded to whole seconds: 95.6 s left displays as 96.
            timer.text = TimeUtils.ConvertToHourMinSec(Mathf.RoundToInt(songDuration - currentpos));
            albumName.text = "albumName ";
            songName.text = "" + audioSource.clip.name;
        }
        else 
        {
            // A stopped source at time zero is read as a finished or never-started track. A pause
            // keeps its position, so it does not trigger this.
            if(audioSource.time == 0 && shouldBePlaying)
            {
                PlayNext();
                pauseButton.gameObject.SetActive(true);
                playButton.gameObject.SetActive(false);
            }
        }
    }

    public void OnVolumeChange()
    {
        visualVolume.SetUp(volumeControl.value);
        audioSource.volume = volumeControl.value;
    }

    public void ShowRadio()
    {
    }
    public void HideRadio()
    {
    }

    public void Pause()
    {
        Debug.Log("PAUSE");
        audioSource.Pause();
        pauseButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
        PlayerPrefs.SetString("shouldBePlaying", "false");
        shouldBePlaying = false;
    }

    public void Play()
    {
        if (audioSource.clip == null)
        {
            audioSource.clip = songs[songIndexes[current]];
            songDuration = audioSource.clip.length;
        }
        audioSource.Play();
        // A clip that has already reached its end would play nothing, so playback moves to the
        // next track instead.
        if(audioSource.time == audioSource.clip.length)
        {
            PlayNext();
        }
        pauseButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        PlayerPrefs.SetString("shouldBePlaying", "true");
        shouldBePlaying = true;
    }

    public void PlayNext()
    {
        // Wraps around: with 5 songs, position 4 advances to 0.
        current = (current + 1) % songs.Count;
        audioSource.Stop();
        audioSource.clip = songs[songIndexes[current]];
        songDuration = audioSource.clip.length;
        audioSource.Play();
    }

    public void PlayPrev()
    {
        // C# % keeps the sign of the left operand, so 0 - 1 stays -1, and the check below wraps it
        // to the last index.
        current = (current - 1) % songs.Count;
        if(current < 0)
        {
            current = songs.Count - 1;
        }
        audioSource.Stop();
        audioSource.clip = songs[songIndexes[current]];
        songDuration = audioSource.clip.length;
        audioSource.Play();
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public void Close()
    {
        SoundManager.PlayClip(SoundType.MenuButton2, false);
        MainMenu.instance.FadeInMain();
    }
}
