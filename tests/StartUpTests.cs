/*
 * Follows a first start on default preferences: the Menu scene with cloud data marked in sync, the
 * intro's disclaimer fading fully in while Menu is still active, then Level01 with the ball and
 * golfer at their tee positions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void FirstStartPlaysIntroThenOpensFirstLevelWithBallAndGolferAtTee()
    {
        TestGame.Boot();
        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Menu", 5));
        Assert.True(CloudSyncManager.instance.dataInSync);
        // The intro is due on a first start: the disclaimer fades in before the level opens.
        SelectMode intro = null;
        // The assignment inside the lambda keeps the SelectMode it finds, so its disclamer group
        // can be read next.
        Assert.True(TestGame.Until(() => (intro = TestGame.Find<SelectMode>()) != null, 2));
        CanvasGroup disclaimer = Kit.Get<CanvasGroup>(intro, "disclamer");
        Assert.True(TestGame.Until(() => disclaimer.alpha > 0.99f, 10));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Assert.True(TestGame.Until(() => SceneManager.GetActiveScene().name == "Level01", 30));
        Assert.True(TestGame.Until(TestGame.InputFree, 30));
        Assert.Equal(new Vector3(0, 0.1f, 0), TestGame.Find<TheBall>().transform.position);
        Assert.Equal(new Vector3(-0.6f, 0, 0), TestGame.Find<ZuckoController>().transform.position);
    }
}
