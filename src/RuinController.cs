/*
 * A passage through ruins that triggers when the player and the ball are on opposite sides of a
 * dividing line. ExecuteControl moves a corner object out of the way and eases the camera into a
 * cinematic view. The player then walks to the ball under a flare, while LateUpdate keeps the
 * camera on the player and switches the reverb and radio interference at a second line. On arrival
 * the cover, flare, corner and camera mode are restored and control is reported finished.
 */
using UnityEngine;

public class RuinController : ControlObjectFinished
{
    private const float CAMERA_Z = -25f;
    [SerializeField]
    Transform dividerLine;
    [SerializeField]
    Transform reverbZoneDividerLine;
    [SerializeField]
    GameObject uperRightCorner;
    [SerializeField]
    GameObject blackCover;
    [SerializeField]
    GameObject flare;
    [SerializeField]
    AudioReverbZone reverbZone;

    TheBall ball;
    CameraController cameraController;
    private bool setFixedCamera;

    protected void Start()
    {
        ball = FindObjectOfType<TheBall>();
        cameraController = FindObjectOfType<CameraController>();
        flare.SetActive(false);
    }

    /// <summary>
    /// LateUpdate runs after movement each frame, so the camera follows the player's final position
    /// for that frame.
    /// </summary>
    void LateUpdate()
    {
        if (setFixedCamera)
        {
            cameraController.CinematicShowAt(zucko.transform.position, CAMERA_Z);
            // Both checks compare against the reverb state, so each switch happens once per
            // crossing; when the player is exactly on the line, nothing changes.
            if (zucko.transform.position.y > reverbZoneDividerLine.position.y && reverbZone.enabled)
            {
                reverbZone.enabled = false;
                Radio.instance.StartWithInterfirence();
            }
            else if (zucko.transform.position.y < reverbZoneDividerLine.position.y && !reverbZone.enabled)
            {
                reverbZone.enabled = true;
                Radio.instance.StopWithInterfirence();
            }
        }
    }

    public override void ExecuteControl()
    {
        // The corner is lifted by 100 units for the cinematic and lowered by the same amount at
        // the end, so the two moves must stay balanced.
        uperRightCorner.transform.position += Vector3.up * 100;
        cameraController.GoToCinematicView(zucko.transform.position, CAMERA_Z, 2f, () =>
        {
            StartMoving();
        });
    }

    private void StartMoving()
    {
        blackCover.SetActive(false);
        flare.SetActive(true);
        setFixedCamera = true;
        zucko.MoveToBall(ball.transform.position, () =>
        {
            blackCover.SetActive(true);
            flare.SetActive(false);
            setFixedCamera = false;
            ControlFinished();
            uperRightCorner.transform.position -= Vector3.up * 100;
        });
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
        // Example: with the line at x 5, a player at 2 and a ball at 8 trigger it; both beyond 5
        // do not, and neither does either one standing exactly on the line.
        return (zucko.transform.position.x < dividerLine.position.x && ball.transform.position.x > dividerLine.position.x)
            || (zucko.transform.position.x > dividerLine.position.x && ball.transform.position.x < dividerLine.position.x);
    }
}
