using UnityEngine;

/// <summary>
/// Times the intro that its children play (stars, texts) from the moment it is shown.
/// onAnimationFinished runs once when the intro has played for `duration`; a callback assigned
/// after that runs on the next frame.
/// </summary>
public class IntroAnimation : MonoBehaviour
{
    [SerializeField] private float duration = 10f;

    public System.Action onAnimationFinished;

    private float startTime;

    void OnEnable()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (onAnimationFinished != null && Time.time - startTime >= duration)
        {
            // Cleared before the call, so a callback that sets a new one is not run twice.
            System.Action finished = onAnimationFinished;
            onAnimationFinished = null;
            finished();
        }
    }
}
