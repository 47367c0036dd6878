using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives a level: the opening camera pan, strokes, what happens when the ball stops (the hole,
/// hazards, carriers or the golfer walking to it), the reset and the move to the next level.
/// Hazards and carriers are asked while the ball moves and when it stops; while one of them has
/// the ball, stops are left to it.
/// </summary>
public class LevelController : MonoBehaviour
{
    public const string END_SCENE = "End";

    [SerializeField]
    private Collider2D hole;

    private TheBall ball;
    private Collider2D ballCollider;
    private ZuckoController player;
    private CameraController cameraController;
    private InputManager input;
    private Collider2D[] sandColliders;
    private Vector3 playerStartPosition;
    private string levelName;
    private int strokes;
    private bool levelFinished;
    private bool hazardInProgress;
    // The lie given at the last stop, and the one the last shot was taken from, which a
    // hazard's return gives back.
    private SurfaceType lie;
    private SurfaceType shotLie;
    private ControlObjectResume activeCarrier;
    private ResetableGameObject[] resetables;

    void Start()
    {
        ball = FindObjectOfType<TheBall>();
        ballCollider = ball.GetComponent<Collider2D>();
        player = FindObjectOfType<ZuckoController>();
        cameraController = Camera.main.GetComponent<CameraController>();
        input = FindObjectOfType<InputManager>();
        playerStartPosition = player.transform.position;
        // Kept from the start, so objects that switched themselves off (a seagull that flew away)
        // are reset too.
        resetables = FindObjectsOfType<ResetableGameObject>();
        sandColliders = System.Array.FindAll(FindObjectsOfType<Collider2D>(), c => c.tag == Tags.SAND);

        GuideController guide = FindObjectOfType<GuideController>();
        // The guide's extra step, shown after the first stop, goes with the next shot.
        ball.onShotCallback += () =>
        {
            strokes++;
            shotLie = lie;
            if (guide != null)
            {
                guide.HideExtraStep();
            }
        };
        ball.onStopCallback += OnBallStopped;
        foreach (InstantHazard hazard in FindObjectsOfType<InstantHazard>())
        {
            hazard.SetCallbacks(OnInstantHazard, OnHazardFinished);
        }
        foreach (DelayedHazard hazard in FindObjectsOfType<DelayedHazard>())
        {
            hazard.SetCallbacks(OnHazardFinished);
        }
        foreach (ControlObjectFinished carrier in FindObjectsOfType<ControlObjectFinished>())
        {
            carrier.SetCallbacks(input.EnableInput);
        }
        foreach (ControlObjectResume carrier in FindObjectsOfType<ControlObjectResume>())
        {
            carrier.SetCallbacks(() => activeCarrier = null);
        }

        levelName = SceneManager.GetActiveScene().name;
        AnayliticManager.ReportLevelStart(levelName);
        // A finished level opens framed on the ball and golfer, a new one on the hole; either way
        // the camera comes down from the menu height and pans before input is given.
        if (GamePrefManager.GetSceneScore(levelName) > 0)
        {
            cameraController.InitializeStartingPositionsAlreadyFinished(hole.transform.position);
        }
        else
        {
            cameraController.InitializeStartingPositions(hole.transform.position);
        }
        cameraController.MenuSwitchCamera(offset => { }, () => cameraController.PanCamOnScene(input.EnableInput));
    }

    void Update()
    {
        if (!ball.isMoving || hazardInProgress || activeCarrier != null)
        {
            return;
        }
        Vector2 ballPosition = ball.transform.position;
        foreach (DelayedHazard hazard in FindObjectsOfType<DelayedHazard>())
        {
            if (hazard.IsHazardTriggered(ballCollider, ballPosition))
            {
                StartDelayedHazard(hazard);
                return;
            }
        }
        foreach (ControlObjectResume carrier in FindObjectsOfType<ControlObjectResume>())
        {
            if (carrier.IsControlObjectTriggered(ballCollider, ballPosition))
            {
                activeCarrier = carrier;
                carrier.ExecuteControl(ball);
                return;
            }
        }
    }

    private void OnBallStopped()
    {
        if (hazardInProgress || levelFinished || activeCarrier != null)
        {
            return;
        }
        cameraController.StopFolowing();
        if (hole.OverlapPoint(ball.transform.position))
        {
            FinishLevel();
            return;
        }
        // Sand is read at the stop, while the ball's last contacts are known; a shot sets the
        // surface back to normal.
        lie = System.Array.Exists(sandColliders, c => c.IsTouching(ballCollider)) ? SurfaceType.Sand : SurfaceType.Normal;
        ball.setSurface(lie);

        foreach (DelayedBallStopMovement delay in FindObjectsOfType<DelayedBallStopMovement>())
        {
            // A tail hit sends the ball off again and it stops anew; eating it ends as a hazard.
            if (delay.ShouldDelayStop(ballCollider))
            {
                delay.ExecuteDelay(OnHazardFinished);
                return;
            }
        }
        foreach (DelayedHazard hazard in FindObjectsOfType<DelayedHazard>())
        {
            if (hazard.IsHazardTriggered(ballCollider, ball.transform.position))
            {
                StartDelayedHazard(hazard);
                return;
            }
        }
        foreach (ControlObjectFinished carrier in FindObjectsOfType<ControlObjectFinished>())
        {
            if (carrier.IsControlObjectTriggered(ballCollider))
            {
                carrier.ExecuteControl();
                return;
            }
        }
        player.MoveToBall(ball.transform.position, input.EnableInput);
    }

    private void OnInstantHazard(InstantHazard hazard)
    {
        if (hazardInProgress || levelFinished)
        {
            return;
        }
        hazardInProgress = true;
        input.DisableInput();
        ball.StopMoving();
        hazard.ExecuteHazard();
    }

    private void StartDelayedHazard(DelayedHazard hazard)
    {
        hazardInProgress = true;
        input.DisableInput();
        hazard.ExecuteHazard(player, ball);
    }

    /// <summary>
    /// Every hazard ends the same way: the ball goes back to where the last shot was taken.
    /// </summary>
    private void OnHazardFinished()
    {
        hazardInProgress = false;
        ball.resetToLast();
        ball.setSurface(lie = shotLie);
        player.HazardOccured();
        cameraController.StopFolowing();
        AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.FirstHazard);
        input.EnableInput();
    }

    private void FinishLevel()
    {
        levelFinished = true;
        input.DisableInput();
        int best = GamePrefManager.GetSceneScore(levelName);
        if (best <= 0 || strokes < best)
        {
            GamePrefManager.SetSceneScore(levelName, strokes);
        }
        AchievementManager.instance.TryTrigerInHoleAchievements();
        AnayliticManager.ReportLevelEnd(levelName, strokes);
        player.ExecuteLuckyShotAnimation(LoadNextLevel);
    }

    private void LoadNextLevel()
    {
        int next = SceneSwitcher.instance.GetCurrentLevel() + 1;
        int count = SceneSwitcher.instance.GetSceneListItems().Count;
        // A demo build ends after its last demo level.
        if (Utils.isDemoBuild())
        {
            count = Mathf.Min(count, Utils.NUM_OF_DEMO_LEVELS);
        }
        if (next < count)
        {
            SceneSwitcher.instance.LoadLevel(next);
        }
        else
        {
            SceneManager.LoadScene(END_SCENE);
        }
    }

    public void ResetLevel()
    {
        AnayliticManager.ReportLevelReset(levelName, strokes);
        foreach (ResetableGameObject resetable in resetables)
        {
            resetable.ResetState();
        }
        foreach (RabbitController rabbit in FindObjectsOfType<RabbitController>())
        {
            rabbit.ResetState();
        }
        ball.resetToStart();
        ball.setSurface(lie = SurfaceType.Normal);
        player.transform.position = playerStartPosition;
        player.ResetState();
        cameraController.ResetCameraState();
        strokes = 0;
        levelFinished = hazardInProgress = false;
        activeCarrier = null;
        input.EnableInput();
    }
}
