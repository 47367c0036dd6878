/*
 * Checks hazards and moving scenery level by level, driving each case through ShotFrom, which
 * disables input, puts the ball at a spot and shoots from there, so that spot becomes the place a
 * hazard returns the ball to. Tests often shoot with a zero vector and then move the ball or set
 * its velocity, to make it stop or roll exactly where a hazard acts without depending on the
 * shot's force. Results are read once TestGame.InputFree holds, or through Kit.Get on private
 * fields such as broken and direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Hazards, the cow, carriers and scenery on the host's course (levels 02-16, see example/Stretch.cs).
/// A shot is played from a chosen spot, as the golfer would play it, so its place is the last shot's.
/// </summary>
public class HazardTests
{
    /// <summary>
    /// Found afresh on each use, so it follows the ball of whichever level PlayLevel last loaded.
    /// </summary>
    static TheBall Ball => TestGame.Find<TheBall>();

    /// <summary>
    /// The ball must be moved before executeShot so the shot is recorded from this spot.
    /// </summary>
    static void ShotFrom(float x, float y, Vector2 shot)
    {
        TestGame.Find<InputManager>().DisableInput();
        Ball.transform.position = new Vector3(x, y, 0);
        Ball.executeShot(shot);
    }

    static void AssertBackAtShotPlace(Vector3 place)
    {
        // Assert.Equal on Vector3 below needs the ball put back exactly at the shot's place, not
        // near it.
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
        // The first hazard of the run also completes the FirstHazard achievement.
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
        // The shot's place stays (2.5, 0.1) while the ball is moved to x 4.1, into the eat area,
        // so the return can be told apart from staying put.
        Ball.transform.position = new Vector3(4.1f, 0.1f, 0);
        AssertBackAtShotPlace(new Vector3(2.5f, 0.1f, 0));

        // Stops in the tail area: the tail sends the ball on, and it stops far away.
        ShotFrom(2.5f, 0.1f, Vector2.zero);
        Ball.transform.position = new Vector3(6.3f, 0.1f, 0);
        // Moved to x 6.3, the tail area, the ball must pass x 10; once input is free the golfer
        // has walked to within 0.5 of it.
        Assert.True(TestGame.Until(() => Ball.transform.position.x > 10, 10));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.True(Mathf.Abs(TestGame.Find<ZuckoController>().transform.position.x - Ball.transform.position.x) < 0.5f);
    }

    [Fact]
    public void LiftCarriesGolferAndBallUpAndGivesInputBack()
    {
        TestGame.PlayLevel("Level05");
        // A reset during the ride stops the lift's noise with it.
        AudioSource noise = TestGame.Find<LiftController>().GetComponent<AudioSource>();
        ShotFrom(3, 0.1f, Vector2.zero);
        Ball.transform.position = new Vector3(5.5f, 0.1f, 0);
        // The lift's noise starts once the ride does; the reset half a second later must have
        // stopped it.
        Assert.True(TestGame.Until(() => noise.isPlaying, 15));
        TestGame.Find<LevelController>().ResetLevel();
        Host.Wait(0.5f);
        Assert.False(noise.isPlaying);

        // A second ride with no reset ends with both ball and golfer above y 3.5.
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
        // Starting at x 3.5, only the pipe can bring the ball past x 18.5.
        Assert.True(Ball.transform.position.x > 18.5f);
    }

    [Fact]
    public void EscalatorCarriesBallToItsLanding()
    {
        TestGame.PlayLevel("Level13");
        ShotFrom(12.5f, 0.1f, new Vector2(0.3f, 0));
        Assert.True(TestGame.Until(TestGame.InputFree, 40));
        // The landing is both right of x 19 and above y 1.
        Assert.True(Ball.transform.position.x > 19 && Ball.transform.position.y > 1);
    }

    [Fact]
    public void HiddenRoomSwitchAndHoopReportTheirAchievements()
    {
        TestGame.PlayLevel("Level15");
        AchievementManager achievements = AchievementManager.instance;
        Assert.False(achievements.IsTaskCompleted(AchievementManager.AchievementID.SecretBasement));
        // A shot from x 2 reaches the hidden room, which completes SecretBasement; the hoop is
        // then played from (23, 5.5) with a zero shot.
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
        // The switch opens the door until it is higher than y 4; the glass is then broken by a
        // ball given x velocity 9.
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
        // After the reset and 3 seconds, the glass is whole and the door is within 0.01 of its
        // first position.
        Assert.True(Vector3.Distance(closed, door.position) < 0.01f);
    }

    [Fact]
    public void GlassFloorBreaksUnderTheGolferAgainAfterAReset()
    {
        TestGame.PlayLevel("Level13");
        HorizontalGlassController pane = TestGame.Find<HorizontalGlassController>();
        // A ball dropped slowly rests on the glass: the golfer flies up and breaks it.
        ShotFrom(24, 8.5f, Vector2.zero);
        // A zero shot from (24, 8.5) leaves the ball on the pane; it must break within the wait.
        Assert.True(TestGame.Until(() => Kit.Get<bool>(pane, "broken"), 15));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        TestGame.Find<LevelController>().ResetLevel();
        Host.Wait(0.5f);
        Assert.False(Kit.Get<bool>(pane, "broken"));
        // After the reset mends the pane, the golfer is set at (24, 8.3), and 0.1 seconds must be
        // enough to break it again.
        TestGame.Find<ZuckoController>().transform.position = new Vector3(24, 8.3f, 0);
        Host.Wait(0.1f);
        Assert.True(Kit.Get<bool>(pane, "broken"));
    }

    [Fact]
    public void BarrelArmsStayBetweenTheLimitsWhileTheSwitchTurnsThem()
    {
        TestGame.PlayLevel("Level07");
        CarryingMechanismController mechanism = TestGame.Find<CarryingMechanismController>();
        var arms = new List<Transform>();
        // Loaded and empty arms both go into one list so every arm is checked against the limits.
        Kit.Get<List<CarryingBarrelHand>>(mechanism, "carryingBarrelhands").ForEach(h => arms.Add(h.transform));
        Kit.Get<List<GameObject>>(mechanism, "emptyArms").ForEach(a => arms.Add(a.transform));

        // The switch is hit as a barrel arm nears the left limit (x 7); the belt eases from left to
        // right over 3 s.
        Assert.True(TestGame.Until(() => arms.Exists(a => a.position.x < 7.5f), 12));
        ShotFrom(3.6f, 0.1f, Vector2.zero);
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        // A ball at x 3.6 given x velocity 5 hits the switch, which must set direction to 1 within
        // the wait.
        Assert.True(TestGame.Until(() => Kit.Get<int>(mechanism, "direction") == 1, 1));
        // Frame by frame for about 4 seconds, one Host.FRAME per pass, every arm stays within
        // 6.95..17.05, the limits x 7 and x 17 with a 0.05 margin.
        for (float t = 0; t < 4; t += Host.FRAME)
        {
            Host.Frame();
            Assert.True(arms.TrueForAll(a => a.position.x > 6.95f && a.position.x < 17.05f));
        }
    }

    [Fact]
    public void WindKeepsPushingWhileTheBallIsInAnotherZone()
    {
        TestGame.PlayLevel("Level06");
        // Two zones that overlap at x -11.5..-11, each pushing right.
        foreach (float x in new[] { -12f, -10.5f })
        {
            // Zones at x -12 and -10.5, each 2 wide, span -13..-11 and -11.5..-9.5.
            GameObject zone = Kit.Go("Wind", null, x, 0.5f);
            Kit.Box(zone, 2, 2, true);
            Kit.Go("WindParticles", zone.transform).AddComponent<ParticleSystem>();
            Kit.Add<WindDirectional>(zone, "windForce", 1f);
        }
        ConstantForce2D push = Ball.GetComponent<ConstantForce2D>();
        ShotFrom(-14, 0.1f, Vector2.zero);
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(6, 0);
        // Past x -10.8 the ball has left the first zone (it ends at -11) but is still inside the
        // second, so the push must stay on with force (1, 0), windForce 1.
        Assert.True(TestGame.Until(() => Ball.transform.position.x > -10.8f, 3));
        Assert.True(Ball.transform.position.x < -9.7f);
        Assert.True(push.enabled);
        Assert.True(Vector2.Distance(new Vector2(1, 0), push.force) < 0.01f);
        Assert.True(TestGame.Until(() => Ball.transform.position.x > -9.3f, 3));
        // Past x -9.3 the ball has left the second zone too (it ends at -9.5), so the push is off.
        Assert.False(push.enabled);
    }

    [Fact]
    public void MusicStaysOpenWhenTheGlassBreaksJustAfterTheDoorCloses()
    {
        TestGame.PlayLevel("Level16");
        SomaMusicController music = TestGame.Find<SomaMusicController>();
        AudioLowPassFilter filter = music.GetComponent<AudioLowPassFilter>();
        AudioSource source = music.GetComponent<AudioSource>();
        Transform door = GameObject.Find("Door").transform;
        ShotFrom(2, 0.1f, new Vector2(0.5f, 0));
        // The first switch hit opens the door and turns the low-pass filter off.
        Assert.True(TestGame.Until(() => !filter.enabled, 10));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));

        // The switch closes the door, and the glass breaks before the closing fade begins.
        float open = door.position.y;
        ShotFrom(2, 0.1f, new Vector2(0.5f, 0));
        Assert.True(TestGame.Until(() => door.position.y < open, 2));
        ShotFrom(18, 0.5f, Vector2.zero);
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(9, 0);
        // The second switch hit starts closing the door; the glass must break within the wait, and
        // 3 seconds later the filter is still off and the volume is 0.8 to 3 decimal places.
        Assert.True(TestGame.Until(() => TestGame.Find<GlassController>().broken, 1));
        Host.Wait(3);
        Assert.False(filter.enabled);
        Assert.Equal(0.8f, source.volume, 3);
    }
}
