using UnityEngine;

/// <summary>
/// The generic level course that every level scene uses: flat ground from x=-20 to x=60 with a sand
/// bunker at x=8..12 and a cup at x=30, the ball on the tee at x=0, the golfer beside it, walking
/// zones, the main camera with its limits, input, guide and the LevelController. The level's own
/// stretch (Stretch.Build) is added under the "Course" object.
/// </summary>
public static class Course
{
    public const float HoleX = 30, CupHalfWidth = 0.3f, CupDepth = 0.4f;
    public const float SandLeft = 8, SandRight = 12, SandDepth = 0.5f;
    public const float Left = -20, Right = 60, Bottom = -5, Top = 20;
    public const int ForceMultiplier = 600;

    public static void Build(string levelName)
    {
        Transform root = Kit.Go("Course").transform;

        // One chain: walls at both ends, a pit under the sand box and the cup.
        GameObject ground = Kit.Go("Ground", root);
        ground.tag = Tags.GROUND;
        Kit.Edge(ground,
            new Vector2(Left, Top), new Vector2(Left, 0),
            new Vector2(SandLeft, 0), new Vector2(SandLeft, -SandDepth), new Vector2(SandRight, -SandDepth), new Vector2(SandRight, 0),
            new Vector2(HoleX - CupHalfWidth, 0), new Vector2(HoleX - CupHalfWidth, -CupDepth),
            new Vector2(HoleX + CupHalfWidth, -CupDepth), new Vector2(HoleX + CupHalfWidth, 0),
            new Vector2(Right, 0), new Vector2(Right, Top));

        GameObject sand = Kit.Go("Sand", root, (SandLeft + SandRight) / 2, -SandDepth / 2);
        sand.tag = Tags.SAND;
        Kit.Box(sand, SandRight - SandLeft, SandDepth).friction = 1.5f;

        GameObject hole = Kit.Go("Hole", root, HoleX, -CupDepth + 0.15f);
        hole.tag = Tags.HOLE;
        BoxCollider2D holeCollider = Kit.Box(hole, 2 * CupHalfWidth, 0.3f, true);

        Transform zones = Kit.Go("WalkingZones", root).transform;
        Zone(zones, "WalkingZoneLeft", Left, HoleX - CupHalfWidth);
        Zone(zones, "WalkingZoneRight", HoleX + CupHalfWidth, Right);
        zones.gameObject.AddComponent<WalkingZones>();

        Transform turnLeft = Kit.Go("TurnLeftColliders", root).transform;
        Kit.Box(Kit.Go("TurnLeftEnd", turnLeft, 55, 2), 10, 8, true);
        turnLeft.gameObject.AddComponent<TurnLeftColliders>();

        TheBall ball = Ball();
        Golfer(ball);

        MainCamera();

        // The LevelController comes before the guide, so it hears the ball's stop first.
        Kit.Add<LevelController>(Kit.Go("LevelController"), "hole", holeCollider);
        Kit.Go("InputManager").AddComponent<InputManager>();
        Kit.Go("GuideController").AddComponent<GuideController>();

        Stretch.Build(levelName, root);
    }

    // The main camera with its limits; its controller reads the ball and the walking zones.
    public static void MainCamera()
    {
        Transform lowerLeft = Kit.Go("LowerLeftCornerLimit", null, Left, Bottom).transform;
        Transform upperRight = Kit.Go("UpperRightCornerLimit", null, Right, Top).transform;
        GameObject cam = Kit.Go("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 2, -18);
        cam.AddComponent<Camera>();
        AudioSource atmosphere = cam.AddComponent<AudioSource>();
        atmosphere.clip = Kit.Clip("atmosphere", 30);
        atmosphere.loop = true;
        atmosphere.volume = 0.6f;
        Kit.Add<CameraController>(cam, "lowerLeftCornerLimit", lowerLeft, "upperRightCornerLimit", upperRight,
            "atmospericAudioSource", atmosphere);
    }

    // A trigger box over the ground from x0 to x1, 8 units high, with the default camera ratio.
    public static void Zone(Transform parent, string name, float x0, float x1)
    {
        GameObject zone = Kit.Go(name, parent, (x0 + x1) / 2, 3);
        Kit.Box(zone, x1 - x0, 8, true);
        zone.AddComponent<WalkingZone>();
    }

    public static TheBall Ball()
    {
        GameObject go = Kit.Go("TheBall", null, 0, 0.1f);
        go.tag = Tags.BALL;
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.drag = 0.3f;
        body.angularDrag = 1f;
        go.AddComponent<CircleCollider2D>().radius = 0.1f;
        SpriteRenderer image = go.AddComponent<SpriteRenderer>();
        image.sprite = Kit.Sprite("ball");
        image.size = new Vector2(0.2f, 0.2f);
        go.AddComponent<TrailRenderer>().enabled = false;
        ParticleSystem glow = Kit.Go("glow", go.transform).AddComponent<ParticleSystem>();
        BallSoundController sound = Kit.Add<BallSoundController>(go,
            "hitSource", Source(go, "ball_hit", 0.4f), "collisionSource", Source(go, "ball_knock", 0.2f));
        return Kit.Add<TheBall>(go, "FORCE_MULTIPLAYER", ForceMultiplier, "rb2d", body, "soundController", sound, "glow", glow);
    }

    static AudioSource Source(GameObject go, string clip, float seconds)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        if (clip != null)
            source.clip = Kit.Clip(clip, seconds);
        return source;
    }

    static void Golfer(TheBall ball)
    {
        GameObject go = Kit.Go("Zucko", null, -0.6f, 0);
        ZuckoAnimationController anim = Kit.Add<ZuckoAnimationController>(go,
            "minTimeForIdleSwitch", 4f, "maxTimeForIdleSwitch", 9f, "chanceForDancing", 0.1f, "chanceForStepping", 0.15f,
            "minTimeForPrepareSwitch", 3f, "maxTimeForPrepareSwitch", 6f);
        // Hit events at the swing sounds' delays (ZuckoSoundController); the landing's BOOM mid-clip.
        Kit.Spine(go, new object[] { anim },
            "idleAnimationName", 2f, "lookArroundAnimationName", 2f, "scratchingAnimationName", 2f,
            "victoryAnimationName", 2f, "angryAnimationName", 1.5f, "lookDownAnimationName", 1f,
            "idleToWalkAnimationName", 0.34f, "walkAnimationName", 0.8f, "walkToIdleAnimationName", 0.3f,
            "startFlightAnimationName", 0.5f, "flightAnimationName", 0.6f, "endFlightAnimationName", 0.6f, "BOOM@0.3",
            "turnAnimationName", 0.6f, "turnBackAnimationName", 0.4f, "happyShotAnimationName", 1.5f, "stepShotAnimationName", 1f,
            "strongSwingAnimationName", 1.1f, "swing_strong.Hit@0.6",
            "mediumSwingAnimationName", 1.3f, "HIt@0.9",
            "chipSwingAnimationName", 1.2f, "swing_med.Hit@0.75",
            "lowSwingAnimationName", 1.7f, "HIt@1.3",
            "sandSwingAnimationName", 1.1f, "swing_med.Hit@0.6",
            "putSwingAnimationName", 0.9f, "swing_med.Hit@0.5");
        ZuckoSoundController sound = Kit.Add<ZuckoSoundController>(go,
            "audioSourcePrimary", Source(go, null, 0), "audioSourceSecondary", Source(go, null, 0), "audioSourceLowPriority", Source(go, null, 0));
        go.AddComponent<FlyingController>();

        GameObject shadow = Kit.Go("Shadow", go.transform);
        shadow.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("shadow");
        shadow.AddComponent<ShadowController>();
        Transform head = Kit.Go("HeadPosition", go.transform, 0, 1.6f).transform;

        Kit.Add<ZuckoController>(go, "FlightDistance", 8f, "SAND_FORCE_RATIO", 0.6f,
            "ball", ball, "headPosition", head, "animationController", anim, "soundController", sound);
    }
}
