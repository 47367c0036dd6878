using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the end scene: the game-finished event is reported, the camera comes down from the menu
/// height onto the golfer, as at a level's start, the golfer walks out of the course, then the end
/// lines are typed out and the credits scroll after them. EngGameCreditsText goes back to the first
/// level when the credits end.
/// </summary>
public class EndGameController : MonoBehaviour
{
    [SerializeField] private WalkOutOfCourse walkOut;
    [SerializeField] private EngGameCreditsText credits;
    [SerializeField] private float linesTime = 30;
    [SerializeField] private float creditsTime = 15;

    /// <summary>
    /// Waits a frame, since the golfer and the walk target find their parts in their own Start.
    /// </summary>
    IEnumerator Start()
    {
        AnayliticManager.ReportGameFinished(Mathf.RoundToInt(Time.realtimeSinceStartup));
        yield return null;
        CameraController cameraController = Camera.main.GetComponent<CameraController>();
        cameraController.InitializeStartingPositionEnd(FindObjectOfType<ZuckoController>().transform.position, cameraController.transform.position.z);
        cameraController.MenuSwitchCamera(offset => { }, () => walkOut.WalkOut(() => StartCoroutine(EndLinesAndCredits())));
    }

    /// <summary>
    /// The last line holds 4.5 s longer than the time the lines are given.
    /// </summary>
    IEnumerator EndLinesAndCredits()
    {
        credits.StartEndGameLines(linesTime);
        yield return new WaitForSeconds(linesTime + 4.5f);
        credits.SetUpScrollCredits(creditsTime);
    }
}
