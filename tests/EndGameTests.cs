/*
 * Plays the demo's last hole into the end scene and checks, through waits on game state, the
 * camera's descent, the golfer walking out and staying on screen, the last end line, the rising
 * credits, and finally the return to Level01 with the saved level reset to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndGameTests
{
    /// <summary>
    /// Gives null while no Text of that name is found, which the waits below read as not yet.
    /// </summary>
    static Text ActiveText(string name) =>
        System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<Text>(), t => t.gameObject.name == name);

    [Fact]
    public void DemoLastHoleRunsEndLinesAndCreditsThenFirstLevel()
    {
        TestGame.PlayLevel("Level05");
        TheBall ball = TestGame.Find<TheBall>();
        ball.transform.position = new Vector3(Course.HoleX, 0.3f, 0);
        ball.executeShot(Vector2.zero);
        // The demo ends after its last level.
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == LevelController.END_SCENE, 10));
        // The camera comes down from the menu height onto the golfer, who then walks out of the
        // course before the lines start.
        Assert.True(TestGame.Until(() => Camera.main.transform.position.y > 10, 1));
        Assert.True(TestGame.Until(() => TestGame.Find<ZuckoEndGameController>()?.transform.position.x > 5, 20));
        // A screen y between 0 and Screen.height means the camera still has the golfer in view
        // once he is past x 5.
        Assert.InRange(Camera.main.WorldToScreenPoint(TestGame.Find<ZuckoEndGameController>().transform.position).y, 0, Screen.height);

        string last = LocalizationManager.instance.GetLocalizedValue("GameEnd6");
        Assert.True(TestGame.Until(() => ActiveText("EndLine")?.text.Contains(last) == true, 60));
        Assert.True(TestGame.Until(() => ActiveText("EndScrollCredits") != null, 20));
        RectTransform credits = ActiveText("EndScrollCredits").rectTransform;
        // The credits' start height is read as soon as they appear, so the next wait checks they
        // rose more than 100 units from there.
        float creditsStart = credits.position.y;
        Assert.True(TestGame.Until(() => credits.position.y > creditsStart + 100, 20));

        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Level01", 40));
        // After the demo loops back, the saved last-played level is the first one, index 0.
        Assert.Equal(0, GamePrefManager.GetLastPlayedLevel());
    }
}
