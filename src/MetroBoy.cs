using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The boy at the metro: he gets ready when the train switch's cinematic arrives, then runs off to
/// runTarget and is gone.
/// </summary>
public class MetroBoy : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    [SpineAnimation(dataField: "skeletonAnimation")]
    [SerializeField] private string readyAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    [SerializeField] private string runAnimationName;
    [SerializeField] private Transform runTarget;
    [SerializeField] private float runTime = 2f;

    /// <summary>
    /// onReady runs when the ready animation completes.
    /// </summary>
    public void GetReadyToRun(System.Action onReady)
    {
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, readyAnimationName, false);
        trackEntry.Complete += delegate (Spine.TrackEntry entry)
        {
            onReady();
        };
    }

    /// <summary>
    /// Called by name through Invoke.
    /// </summary>
    public void RunAway()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, runAnimationName, true);
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        float startTime = Time.time;
        Vector3 startPosition = transform.position;
        while (Time.time - startTime < runTime)
        {
            transform.position = Vector3.Lerp(startPosition, runTarget.position, (Time.time - startTime) / runTime);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
