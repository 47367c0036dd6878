using UnityEngine;

/// <summary>
/// Mutes the radio in underground zones: a short interference plays on its own source and the
/// radio pauses; leaving brings back what was playing, again behind the interference.
/// </summary>
public class Radio : MonoBehaviour
{
    public static Radio instance;

    [SerializeField]
    private RadioPlayer radioPlayer;
    [SerializeField]
    private AudioSource interference;

    private bool stoppedByInterference;

    void Awake()
    {
        instance = this;
    }

    public void StopWithInterfirence()
    {
        if (radioPlayer.IsPlaying())
        {
            interference.Play();
            radioPlayer.Pause();
            stoppedByInterference = true;
        }
    }

    public void StartWithInterfirence()
    {
        if (stoppedByInterference)
        {
            stoppedByInterference = false;
            interference.Play();
            radioPlayer.Play();
        }
    }

    public void StopRadio()
    {
        stoppedByInterference = false;
        if (radioPlayer.IsPlaying())
        {
            radioPlayer.Pause();
        }
    }
}
