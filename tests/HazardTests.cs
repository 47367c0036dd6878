using UnityEngine;
using Xunit;

/// <summary>
/// Hazards, the cow, carriers and scenery on the host's course (levels 02-16, see example/Stretch.cs).
/// A shot is played from a chosen spot, as the golfer would play it, so its place is the last shot's.
/// </summary>
public class HazardTests
{
    static TheBall Ball => TestGame.Find<TheBall>();

    static void ShotFrom(float x, float y, Vector2 shot)
    {
        TestGame.Find<InputManager>().DisableInput();
        Ball.transform.position = new Vector3(x, y, 0);
        Ball.executeShot(shot);
    }

    static void AssertBackAtShotPlace(Vector3 place)
    {
        Assert.True(TestGame.Until(TestGame.InputFree, 15));
        Assert.Equal(place, Ball.transform.position);
        Assert.False(Ball.isMoving);
    }

    [Fact]
    public void InstantAndDelayedHazardsSendBallBackToLastShot()
    {
        TestGame.PlayLevel("Level02");
        ShotFrom(12.3f, 0.1f, new Vector2(0.3f, 0));
        AssertBackAtShotPlace(new Vector3(12.3f, 0.1f, 0));
        Assert.True(AchievementManager.instance.IsTaskCompleted(AchievementManager.AchievementID.FirstHazard));

        TestGame.PlayLevel("Level03");
        ShotFrom(16.5f, 0.1f, new Vector2(0.3f, 0));
        AssertBackAtShotPlace(new Vector3(16.5f, 0.1f, 0));
    }

    [Fact]
    public void CowDelaysTheStopThenEatsOrHitsTheBall()
    {
        TestGame.PlayLevel("Level04");
        // Stops in the eat area: the cow eats the ball and it goes back to the shot's place.
        ShotFrom(2.5f, 0.1f, Vector2.zero);
        Ball.transform.position = new Vector3(4.1f, 0.1f, 0);
        AssertBackAtShotPlace(new Vector3(2.5f, 0.1f, 0));

        // Stops in the tail area: the tail sends the ball on, and it stops far away.
        ShotFrom(2.5f, 0.1f, Vector2.zero);
        Ball.transform.position = new Vector3(6.3f, 0.1f, 0);
        Assert.True(TestGame.Until(() => Ball.transform.position.x > 10, 10));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(Mathf.Abs(TestGame.Find<ZuckoController>().transform.position.x - Ball.transform.position.x) < 0.5f);
    }

    [Fact]
    public void LiftCarriesGolferAndBallUpAndGivesInputBack()
    {
        TestGame.PlayLevel("Level05");
        ShotFrom(3, 0.1f, Vector2.zero);
        Ball.transform.position = new Vector3(5.5f, 0.1f, 0);
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(Ball.transform.position.y > 3.5f);
        Assert.True(TestGame.Find<ZuckoController>().transform.position.y > 3.5f);
    }

    [Fact]
    public void PipeMovesBallOnToItsExit()
    {
        TestGame.PlayLevel("Level06");
        ShotFrom(3.5f, 0.1f, new Vector2(0.3f, 0));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(Ball.transform.position.x > 18.5f);
    }

    [Fact]
    public void EscalatorCarriesBallToItsLanding()
    {
        TestGame.PlayLevel("Level13");
        ShotFrom(12.5f, 0.1f, new Vector2(0.3f, 0));
        Assert.True(TestGame.Until(TestGame.InputFree, 40));
        Assert.True(Ball.transform.position.x > 19 && Ball.transform.position.y > 1);
    }

    [Fact]
    public void HiddenRoomSwitchAndHoopReportTheirAchievements()
    {
        TestGame.PlayLevel("Level15");
        AchievementManager achievements = AchievementManager.instance;
        Assert.False(achievements.IsTaskCompleted(AchievementManager.AchievementID.SecretBasement));
        ShotFrom(2, 0.1f, new Vector2(0.5f, 0));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(achievements.IsTaskCompleted(AchievementManager.AchievementID.SecretBasement));

        Assert.False(achievements.IsTaskCompleted(AchievementManager.AchievementID.BasketBall));
        ShotFrom(23, 5.5f, Vector2.zero);
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(achievements.IsTaskCompleted(AchievementManager.AchievementID.BasketBall));
    }

    [Fact]
    public void LevelResetClosesSwitchedDoorAndMendsGlass()
    {
        TestGame.PlayLevel("Level08");
        Transform door = GameObject.Find("Door").transform;
        Vector3 closed = door.position;
        ShotFrom(2, 0.1f, new Vector2(0.5f, 0));
        Assert.True(TestGame.Until(() => door.position.y > 4, 10));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        GlassController glass = TestGame.Find<GlassController>();
        ShotFrom(18, 0.5f, Vector2.zero);
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(9, 0);
        Assert.True(TestGame.Until(() => glass.broken, 3));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        TestGame.Find<LevelController>().ResetLevel();
        Host.Wait(3);
        Assert.False(glass.broken);
        Assert.True(Vector3.Distance(closed, door.position) < 0.01f);
    }
}
