/*
 * Drives whole holes through simulated touches and asserts on what the game objects report
 * afterwards. Each test starts from TestGame.PlayLevel, which boots on a fresh data folder with
 * the intro off and waits for free input, so no saved score carries over between tests. Drag and
 * ShootAndSettle turn a pull into a shot. Most checks then poll with TestGame.Until, which
 * advances one frame at a time until the condition holds or the seconds run out. Ball, Golfer and
 * Strokes look their objects up on every read, so they follow the current scene after a reset or a
 * level load.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Playing a hole through touches: the shot, the stop and the golfer's walk, the hole and its
/// score, the reset, sand and the camera.
/// </summary>
public class LevelTests
{
    static TheBall Ball => TestGame.Find<TheBall>();
    static ZuckoController Golfer => TestGame.Find<ZuckoController>();
    /// <summary>
    /// Reads the LevelController field named strokes through Kit.Get on each access, so the count
    /// always comes from the scene now loaded.
    /// </summary>
    static int Strokes => Kit.Get<int>(TestGame.Find<LevelController>(), "strokes");

    // Presses at the screen centre, waits for the aim to start, pulls by (dx, dy) and lets go.
    internal static void Drag(float dx, float dy)
    {
        Host.Run("touch 960 540");
        Host.Wait(0.4f);
        // Invariant formatting keeps a point, never a comma, as the decimal separator when an
        // offset is fractional, whatever the machine's culture.
        Host.Run(FormattableString.Invariant($"move {960 + dx} {540 + dy} 20"));
        Host.Wait(0.1f);
        Host.Run("release");
    }

    /// <summary>
    /// Fails the test unless the ball starts moving within 3 seconds of the release and input is
    /// free again within 30, so callers continue from a ball at rest.
    /// </summary>
    internal static void ShootAndSettle(float dx, float dy)
    {
        Drag(dx, dy);
        Assert.True(TestGame.Until(() => Ball.isMoving, 3));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
    }

    [Fact]
    public void DragShotFliesAndGolferComesToTheBall()
    {
        TestGame.PlayLevel();
        Vector3 cameraStart = Camera.main.transform.position;

        // A pull down and to the left of the press sends the ball to the right, as the x checks
        // below show.
        Drag(-230, -230);
        Assert.True(TestGame.Until(() => Ball.isMoving, 3));
        // The stroke counts as soon as the ball moves, and input stays held while it flies.
        Assert.Equal(1, Strokes);
        Assert.False(TestGame.InputFree());
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        Assert.True(Ball.transform.position.x > 10);
        Assert.False(Ball.isMoving);
        // The golfer must end within half a unit of the ball, and the camera must sit more than 5
        // units right of where it started.
        Assert.True(Mathf.Abs(Golfer.transform.position.x - Ball.transform.position.x) < 0.5f);
        Assert.True(Camera.main.transform.position.x > cameraStart.x + 5);
    }

    [Fact]
    public void HoleSavesBestScoreAndLoadsNextLevel()
    {
        TestGame.PlayLevel();
        // Array.Find returns null when no button has this name, and the polling below would then
        // throw on menu.interactable.
        Button menu = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == "MenuOpenClose");
        Drag(-372, -215);
        // In one: the menu button stays out until the next level gives input.
        bool menuWithoutInput = false;
        // Runs every frame while the hole plays out. The flag latches if the button is ever
        // interactable while input is held, and polling stops once Level02 is active with input
        // returned.
        Assert.True(TestGame.Until(() =>
        {
            menuWithoutInput |= menu.interactable && !TestGame.InputFree();
            return SceneManager.GetActiveScene().name == "Level02" && TestGame.InputFree();
        }, 60));
        Assert.False(menuWithoutInput);
        Assert.True(menu.interactable);
        Assert.Equal(1, GamePrefManager.GetSceneScore("Level01"));
        Assert.True(AchievementManager.instance.IsTaskCompleted(AchievementManager.AchievementID.FirstHole));

        // A worse round keeps the better score.
        TestGame.PlayLevel("Level01", () => GamePrefManager.SetSceneScore("Level01", 1));
        // A zero-vector shot, then a second shot with the ball placed at the hole, makes this
        // round at least two strokes, worse than the stored 1.
        Ball.executeShot(Vector2.zero);
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Ball.transform.position = new Vector3(Course.HoleX, 0.3f, 0);
        Ball.executeShot(Vector2.zero);
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Level02", 30));
        Assert.Equal(1, GamePrefManager.GetSceneScore("Level01"));
    }

    [Fact]
    public void MenuResetPutsBallGolferAndCameraBack()
    {
        TestGame.PlayLevel();
        Vector3 ballStart = Ball.transform.position;
        Vector3 golferStart = Golfer.transform.position;
        ShootAndSettle(-230, -230);

        // Host.Click is retried each frame until it returns true, for up to 5 seconds.
        Assert.True(TestGame.Until(() => Host.Click("MenuOpenClose"), 5));
        Host.Wait(3);
        Host.Run("click MenuReset");
        Assert.True(TestGame.Until(TestGame.InputFree, 5));

        Assert.Equal(ballStart, Ball.transform.position);
        Assert.Equal(golferStart, Golfer.transform.position);
        Assert.Equal(0, Strokes);
        Assert.True(TestGame.InputFree());
        Assert.True(Camera.main.transform.position.x < 5);
    }

    [Fact]
    public void ResetAsTheGolferStartsToWalkLeavesHisAnimationsAtNormalSpeed()
    {
        TestGame.PlayLevel();
        var skeleton = Golfer.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        // With input disabled, only the scripted shot from 3 units out sets the golfer walking.
        TestGame.Find<InputManager>().DisableInput();
        Ball.transform.position = new Vector3(3, 0.1f, 0);
        Ball.executeShot(Vector2.zero);
        Assert.True(TestGame.Until(() => skeleton.AnimationState.GetCurrent(0).Animation.Name == "idleToWalkAnimationName", 5));
        // The reset comes at the frame the walk animation starts, and one further frame must show
        // idle.
        TestGame.Find<LevelController>().ResetLevel();
        Host.Frame();

        Spine.TrackEntry idle = skeleton.AnimationState.GetCurrent(0);
        Assert.Equal("idleAnimationName", idle.Animation.Name);
        float start = idle.TrackTime;
        Host.Wait(1);
        // One second of waiting must advance the idle track by 1, compared to one decimal place,
        // so the track runs at normal speed.
        Assert.Equal(1, idle.TrackTime - start, 1);
    }

    [Fact]
    public void BallStoppedInSandTakesTheSandShot()
    {
        TestGame.PlayLevel();
        // This pull settles the ball in the first level's sand, which the ball records in its
        // currentSurface field.
        ShootAndSettle(-200, -200);
        Assert.Equal(SurfaceType.Sand, Kit.Get<SurfaceType>(Ball, "currentSurface"));

        Drag(-314, -314);
        Host.Wait(0.2f);
        var skeleton = Golfer.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        Assert.Equal("sandSwingAnimationName", skeleton.AnimationState.GetCurrent(0).Animation.Name);
        // Waiting for a speed above 1 makes sure the bound below is measured on a moving ball.
        Assert.True(TestGame.Until(() => Ball.GetVelocityMagnitude() > 1, 3));
        // The sand shot must stay below 70 percent of ForceMultiplier times MAX_MAGNITUDE times
        // 0.02.
        Assert.True(Ball.GetVelocityMagnitude() < Course.ForceMultiplier * ZuckoController.MAX_MAGNITUDE * 0.02f * 0.7f);
    }

    [Fact]
    public void ResetAndHazardReturnGiveTheBallTheLieOfItsSpot()
    {
        TestGame.PlayLevel();
        ShootAndSettle(-260, -80);
        Assert.True(TestGame.Until(() => Host.Click("MenuOpenClose"), 5));
        Host.Wait(3);
        Host.Run("click MenuReset");
        // After the reset, the ball is back near the tee and its lie is Normal again.
        Assert.True(TestGame.Until(() => Ball.transform.position.x < 1, 5));
        Assert.Equal(SurfaceType.Normal, Kit.Get<SurfaceType>(Ball, "currentSurface"));

        // Into the goo from the sand: the ball goes back into the sand.
        TestGame.PlayLevel("Level03");
        ShootAndSettle(-220, -140);
        Vector3 inSand = Ball.transform.position;
        ShootAndSettle(-260, -100);
        Assert.Equal(inSand, Ball.transform.position);
        Assert.Equal(SurfaceType.Sand, Kit.Get<SurfaceType>(Ball, "currentSurface"));
    }

    [Fact]
    public void CameraPansZoomsGlidesAndReturnsOnDoubleTap()
    {
        TestGame.PlayLevel();
        Transform cam = Camera.main.transform;
        Vector3 start = cam.position;

        Host.Run("touch 1200 500");
        Host.Run("move 700 500 10");
        Host.Run("release");
        // A one-finger drag of 500 px to the left moves the camera more than 1 unit to the right.
        Assert.True(cam.position.x > start.x + 1);

        // The two fingers close from 700 px apart to 300. After the pinch settles, the camera must
        // be more than 5 units back along z.
        Host.Run("two 600 540 1300 540");
        Host.Run("twomove 800 540 1100 540 10");
        Host.Run("tworelease");
        Host.Wait(1.5f);
        Assert.True(cam.position.z < start.z - 5);

        // A fast flick keeps the camera gliding after the finger is up.
        Host.Run("touch 1400 540");
        Host.Run("move 600 540 4");
        Host.Run("release");
        float released = cam.position.x;
        Host.Wait(1.5f);
        Assert.True(cam.position.x > released + 10);

        // Two taps in a row at the centre bring the camera back to within 3 units of its starting
        // x.
        Host.Run("tap 960 540");
        Host.Run("tap 960 540");
        Host.Wait(1.5f);
        Assert.True(Mathf.Abs(cam.position.x - start.x) < 3);
    }
}
