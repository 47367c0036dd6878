using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end scene: the camera comes down to the golfer, he walks out of the course to the right, then
/// the end lines and the credits run on the scene's canvas (EndGameController), and the first level
/// loads again.
/// </summary>
public static class EndScene
{
    public const float WalkOutX = 6;

    public static void Build()
    {
        // The camera's parts, as a level holds them.
        Transform zones = Kit.Go("WalkingZones").transform;
        Course.Zone(zones, "WalkingZone", Course.Left, Course.Right);
        zones.gameObject.AddComponent<WalkingZones>();
        Course.Ball();
        Course.MainCamera();

        GameObject golfer = Kit.Go("Zucko", null, 0, 0);
        ZuckoAnimationController anim = Kit.Add<ZuckoAnimationController>(golfer, "minTimeForIdleSwitch", 4f, "maxTimeForIdleSwitch", 9f);
        Kit.Spine(golfer, new object[] { anim }, "idleAnimationName", 2f, "idleToWalkAnimationName", 0.34f,
            "walkAnimationName", 0.8f, "walkToIdleAnimationName", 0.3f);
        ZuckoSoundController sound = Kit.Add<ZuckoSoundController>(golfer, "audioSourcePrimary", golfer.AddComponent<AudioSource>(),
            "audioSourceSecondary", golfer.AddComponent<AudioSource>(), "audioSourceLowPriority", golfer.AddComponent<AudioSource>());
        Kit.Add<ZuckoEndGameController>(golfer, "animationController", anim, "soundController", sound,
            "headPosition", Kit.Go("HeadPosition", golfer.transform, 0, 1.6f).transform);
        WalkOutOfCourse walkOut = Kit.Go("WalkOutOfCourse", null, WalkOutX, 0).AddComponent<WalkOutOfCourse>();

        RectTransform canvas = Kit.Rect("EndCanvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        canvas.localScale = Vector3.one * (Screen.height / 1080f);
        RectTransform credits = Kit.Rect("EndCredits", canvas, 0, 0, 1920, 1080);
        Text line = Kit.Text("EndLine", credits, "", 0, 0, 1600, 80);
        line.gameObject.SetActive(false);
        // The credits scroll up from below the screen.
        Text scroll = Kit.Text("EndScrollCredits", Kit.Rect("EndScrollCreditsStart", credits, 0, -700, 0, 0), "", 0, 0, 1200, 0);
        scroll.fontSize = 60;
        Kit.Add<TweenPos>(scroll.gameObject, "rectTransform", scroll.rectTransform);
        scroll.gameObject.SetActive(false);
        CanvasGroup logo = Kit.Image("EndLogo", credits, 0, 0, 600, 300).gameObject.AddComponent<CanvasGroup>();
        logo.alpha = 0;
        EngGameCreditsText text = Kit.Add<EngGameCreditsText>(credits.gameObject, "endGame", line, "scrollCredits", scroll, "logoCanvas", logo);

        Kit.Add<EndGameController>(Kit.Go("EndGameController"), "walkOut", walkOut, "credits", text, "linesTime", 30f, "creditsTime", 15f);
    }
}
