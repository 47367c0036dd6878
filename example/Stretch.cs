using UnityEngine;

// The hazards, carriers and scenery of each level, between x=3 and x=27 (ground y=0, tee x=0, cup x=30,
// the course's sand bunker x=8..12). Other levels have none.
// Level02  instant hazards: UrsulaController x=6 (after a shot from x>-2 its mouth opens over x=1.4..5),
//          ThunderController x=13.5..14.5 y<3, HobotnicaController x=20..22 y<1.2 (hunts 2.8-7.8 s after
//          the level starts, then every 10 s)
// Level03  delayed hazards: FireHazard x=4.5..5.5, sand splash (SandAnimController) over the bunker,
//          toxic goo (WaterHazard + ToxicWaterController) x=14..15.5, water (WaterHazard + WaterController)
//          x=18..21, KravaHazard cow x=24 eating at x=22.4..23.4; ZirafaController x=26
// Level04  cows: KravaController x=5 (delays a stop: eats at x=3.6..4.6, tail hit at x=5.6..7),
//          CowTail x=15 (hits a passing ball at x=15.6..16.6); RabbitController x=26 (looks up past x=24)
// Level05  carriers that finish: LiftController x=4.2..5.8 (a wall at x=5.85 stops rolling balls; rides
//          up to y=4), SinglePlatform x=16..18 (rises to y=3)
// Level06  carriers that resume: PipeControlPair entry x=4.6..5.4 y<0.4, exit (18.5,0.6) onto the
//          ConveyerBelt x=19..23; wind zone (WindDirectional + WindsTimerController: an updraft on for 6 s,
//          off for 3 s from the level's start) x=13..16 y<6
// Level07  barrel switch (SwitchController) x=4, CarryingMechanismController with 3 CarryingBarrelHand
//          barrels sweeping the ground left between x=7 and 17, PlatformKepper x=13..16
// Level08  door switch (SwitchDoorController) x=4 opening the door at x=14 (AdvanceFlyingGrid node 8),
//          glass (GlassController + SpineBreakAchievement) x=20, ActiveDoor x=25
// Level09  SeagullController x=6, underground tunnel x=15..27 (EnteringUndergroundController: the radio
//          pauses while the golfer is past x=15)
public static class Stretch
{
    public static void Build(string levelName, Transform root)
    {
        TheBall ball = Object.FindObjectOfType<TheBall>();
        ZuckoController zucko = Object.FindObjectOfType<ZuckoController>();
        switch (levelName)
        {
            case "Level02":
                InstantHazards(root);
                break;
            case "Level03":
                DelayedHazards(root);
                break;
            case "Level04":
                Cows(root);
                break;
            case "Level05":
                FinishedCarriers(root);
                break;
            case "Level06":
                ResumeCarriers(root, ball);
                break;
            case "Level07":
                Barrels(root, zucko);
                break;
            case "Level08":
                DoorsAndGlass(root);
                break;
            case "Level09":
                Underground(root, zucko);
                break;
        }
    }

    static void InstantHazards(Transform root)
    {
        GameObject monster = Kit.Go("Ursula", root, 6, 0);
        BoxCollider2D mouth = Kit.Box(monster, 1, 1, true);
        mouth.offset = new Vector2(-0.6f, 0.5f);
        UrsulaController ursula = Kit.Add<UrsulaController>(monster, "offsetAnimationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1),
            "eatenTriggerCollider", mouth, "endOffset", new Vector2(-2.8f, 0.75f), "endSize", new Vector2(3.6f, 1.5f),
            "eatPosition", Mark(monster.transform, "EatPosition", 0.3f, 0.8f));
        Kit.Spine(monster, new object[] { ursula }, "idleAnimationName", 2f, "eatingAnimationName", 1.5f);

        GameObject thunder = Kit.Go("Thunder", root, 14, 1.5f);
        Kit.Box(thunder, 1, 3, true);
        Kit.Spine(thunder, new object[] { thunder.AddComponent<ThunderController>() },
            "shortThunderAnimationName", 0.6f, "longThunderAnimationName", 1.5f);

        GameObject octopus = Kit.Go("Hobotnica", root, 21, 0.6f);
        Kit.Box(octopus, 2, 1.2f, true);
        Transform t = octopus.transform;
        Kit.Add<HobotnicaController>(octopus, "audioSource", octopus.AddComponent<AudioSource>(),
            "headControl", Mark(t, "Tentacle", 0, -1), "headControl3", Mark(t, "Head", 0, -1.2f), "mouthPosition", Mark(t, "Mouth", 0, -0.8f),
            "restingPosition", Mark(t, "Resting", 0, -1.2f), "huntingPosition", Mark(t, "Hunting", 0, 0.2f), "eatingPosition", Mark(t, "Eating", 0, -0.4f));
    }

    static void DelayedHazards(Transform root)
    {
        GameObject fire = Kit.Go("Fire", root, 5, 0.3f);
        fire.tag = Tags.FIRE;
        Kit.Box(fire, 1, 0.6f, true);
        fire.AddComponent<FireHazard>();

        GameObject sand = Kit.Go("SandSplash", root, 10, 0.15f);
        Kit.Box(sand, 4, 0.3f, true);
        Splash<SandAnimController>(sand);

        Splash<ToxicWaterController>(Pool(root, "ToxicGoo", Tags.TOXICGOOE, 14.75f, 1.5f));
        Splash<WaterController>(Pool(root, "Water", Tags.WATER, 19.5f, 3));

        GameObject cow = Kit.Go("KravaHazard", root, 24, 0);
        KravaHazard hazard = Kit.Add<KravaHazard>(cow, "eatBallArea", Kit.Box(Kit.Go("EatArea", cow.transform, -1.1f, 0.3f), 1, 0.6f, true));
        Kit.Spine(cow, new object[] { hazard }, "idleAnimationName", 2f, "eatBallAnimationName", 1.2f, "Njam@0.6");

        GameObject giraffe = Kit.Go("Zirafa", root, 26, 0);
        Kit.Spine(giraffe, new object[] { giraffe.AddComponent<ZirafaController>() }, "idleAnimationName", 3f, "drinkWaterAnimationName", 4f);
    }

    static void Cows(Transform root)
    {
        GameObject cow = Kit.Go("Krava", root, 5, 0);
        KravaController krava = Kit.Add<KravaController>(cow,
            "eatBallArea", Kit.Box(Kit.Go("EatArea", cow.transform, -0.9f, 0.3f), 1, 0.6f, true),
            "tailHitArea", Kit.Box(Kit.Go("TailArea", cow.transform, 1.3f, 0.3f), 1.4f, 0.6f, true),
            "startBallHitPosition", Mark(cow.transform, "TailHit", 1.6f, 0.5f));
        Kit.Spine(cow, new object[] { krava }, "idleAnimationName", 2f,
            "tailHitAnimationName", 1f, "Hit_Krava_Rep@0.4", "eatBallAnimationName", 1.2f, "Njam@0.6");

        GameObject tail = Kit.Go("KravaTail", root, 15, 0);
        CowTail cowTail = Kit.Add<CowTail>(tail, "tailHitArea", Kit.Box(Kit.Go("TailArea", tail.transform, 1.1f, 0.3f), 1, 0.6f, true),
            "startBallHitPosition", Mark(tail.transform, "TailHit", 1.4f, 0.8f));
        Kit.Spine(tail, new object[] { cowTail }, "idleAnimationName", 1f, "tailHitAnimationName", 1f, "Hit_Krava_Rep@0.45");

        GameObject rabbit = Kit.Go("Rabbit", root, 26, 0);
        RabbitController controller = Kit.Add<RabbitController>(rabbit, "upTriggerPosition", Mark(rabbit.transform, "UpTrigger", -2, 0));
        Kit.Spine(rabbit, new object[] { controller }, "downLoopAnimationName", 2f, "lookLoopAnimationName", 2f);
    }

    static void FinishedCarriers(Transform root)
    {
        GameObject lift = Kit.Go("Lift", root, 5, 0);
        Transform cabine = Kit.Go("Cabine", lift.transform).transform;
        Kit.Box(Kit.Go("Floor", cabine, 0, -0.05f), 1.6f, 0.1f);
        Kit.Box(Kit.Go("ShaftWall", root, 5.85f, 0.6f), 0.1f, 1.2f);
        Kit.Add<LiftController>(lift, "firstPosition", Mark(lift.transform, "Bottom", 0, 0), "secondPosition", Mark(lift.transform, "Top", 0, 4),
            "cabine", cabine, "floorCollider", Kit.Box(Kit.Go("FloorTrigger", cabine, 0, 0.2f), 1.6f, 0.4f, true));

        GameObject platform = Kit.Go("SinglePlatform", root, 17, 0);
        Kit.Box(Kit.Go("Deck", platform.transform, 0, -0.1f), 2, 0.2f);
        Kit.Add<SinglePlatform>(platform, "triggerCollider", Kit.Box(Kit.Go("Trigger", platform.transform, 0, 0.15f), 2, 0.3f, true),
            "secondPlatformPos", Mark(root, "PlatformTop", 17, 3));
    }

    static void ResumeCarriers(Transform root, TheBall ball)
    {
        GameObject pipe = Kit.Go("Pipe", root, 5, 0.2f);
        Kit.Add<PipeControlPair>(pipe, "exitPoint", Mark(root, "PipeExit", 18.5f, 0.6f), "triggerCollider", Kit.Box(pipe, 0.8f, 0.4f, true),
            "exitVeclocity", new Vector2(3, 0.5f), "audioSource", pipe.AddComponent<AudioSource>());

        // WindDirectional pushes through the ball's ConstantForce2D. An updraft: the zone's x axis points
        // up, so its 6 by 3 box stands 6 high.
        if (ball.GetComponent<ConstantForce2D>() == null)
            ball.gameObject.AddComponent<ConstantForce2D>().enabled = false;
        GameObject wind = Kit.Go("Wind", root, 14.5f, 3);
        wind.transform.eulerAngles = new Vector3(0, 0, 90);
        Kit.Box(wind, 6, 3, true);
        Kit.Go("WindParticles", wind.transform).AddComponent<ParticleSystem>();
        WindDirectional updraft = Kit.Add<WindDirectional>(wind, "windForce", 6f);
        Kit.Add<WindsTimerController>(Kit.Go("WindsTimer", root), "winds", new[] { updraft }, "windsOnTime", new[] { 6f }, "windOffTime", new[] { 3f });

        GameObject belt = Kit.Go("Belt", root, 21, -0.1f);
        Kit.Box(belt, 4, 0.2f);
        Kit.Add<ConveyerBelt>(belt, "speed", new Vector3(2, 0, 0),
            "topPart1", Part(belt, -1, 0.05f), "topPart2", Part(belt, 1, 0.05f), "botPart1", Part(belt, -1, -0.05f), "botPart2", Part(belt, 1, -0.05f),
            "rightBorder", Mark(belt.transform, "RightBorder", 2, 0), "leftBorder", Mark(belt.transform, "LeftBorder", -2, 0));
    }

    static void Barrels(Transform root, ZuckoController zucko)
    {
        GameObject mechanism = Kit.Go("CarryingMechanism", root);
        Transform m = mechanism.transform;
        // A rope from y=2.5 down to a barrel that sweeps the ground; it pulls up near the golfer.
        GameObject arm = Kit.Go("ArmWithBarrel", m, 17, 2.5f);
        BoxCollider2D barrel = Kit.Box(arm, 0.6f, 0.5f);
        barrel.offset = new Vector2(0, -2.2f);
        SpriteRenderer rope = arm.AddComponent<SpriteRenderer>();
        rope.size = new Vector2(0.1f, 2.2f);
        Kit.Add<CarryingBarrelHand>(arm, "boxCollider2", barrel, "baseSR", rope, "bottom", Kit.Go("Barrel", arm.transform, 0, -2.2f),
            "rootPosition", Mark(arm.transform, "Root", 0, 0), "topPosition", Mark(arm.transform, "TopPosition", 0, -0.6f),
            "bottomPosition", Mark(arm.transform, "BottomPosition", 0, -2.2f), "zuckoTransform", zucko.transform);
        AudioSource sound = mechanism.AddComponent<AudioSource>();
        sound.clip = Kit.Clip("barrel_belt", 4);
        sound.loop = true;
        CarryingMechanismController controller = Kit.Add<CarryingMechanismController>(mechanism, "armWithBarrel", arm,
            "armEmpty", Kit.Go("ArmEmpty", m, 17, 3.2f), "leftLimit", Mark(m, "LeftLimit", 7, 2.5f), "rightLimit", Mark(m, "RightLimit", 17, 2.5f),
            "speed", 1f, "numberOfHands", 3, "soundSource", sound);

        GameObject button = Kit.Go("BarrelSwitch", root, 4, 0.3f);
        Kit.Box(button, 0.3f, 0.6f, true);
        Kit.Spine(button, new object[] { Kit.Add<SwitchController>(button, "carryingMechanism", controller) });

        GameObject keeper = Kit.Go("PlatformKepper", root, 14.5f, 0.25f);
        Kit.Box(keeper, 3, 0.5f, true);
        keeper.AddComponent<PlatformKepper>();
    }

    static void DoorsAndGlass(Transform root)
    {
        GameObject button = Kit.Go("DoorSwitch", root, 4, 0.3f);
        Kit.Box(button, 0.3f, 0.6f, true);
        GameObject door = Kit.Go("Door", root, 14, 1.5f);
        Kit.Box(door, 0.3f, 3);
        Kit.Spine(button, new object[] { Kit.Add<SwitchDoorController>(button, "door", door.transform,
            "closedPosition", Mark(root, "DoorClosed", 14, 1.5f), "openedPosition", Mark(root, "DoorOpened", 14, 4.6f), "nodeID", 8) });

        // Flight nodes 2 apart at y=1 from x=-2 to 28; node 8 stands in the door.
        GameObject grid = Kit.Go("FlyingGrid", root);
        Transform nodes = Kit.Go("Nodes", grid.transform).transform;
        for (int i = 0; i < 16; i++)
            Kit.Go("Node" + i, nodes, -2 + 2 * i, 1);
        Kit.Add<AdvanceFlyingGrid>(grid, "nodes", nodes, "linkDistance", 2.1f);

        GameObject glass = Kit.Go("Glass", root, 20, 1);
        glass.tag = Tags.WINDOW;
        Kit.Box(glass, 0.2f, 2, true);
        GlassController pane = Kit.Add<GlassController>(glass, "glassCollider", Kit.Box(Kit.Go("Pane", glass.transform), 0.2f, 2),
            "breakZone", Kit.Box(Kit.Go("BreakZone", glass.transform), 0.6f, 2, true));
        Kit.Spine(glass, new object[] { pane }, "wholeAnimationName", 1f);
        Kit.Add<SpineBreakAchievement>(Kit.Go("SpineBreakAchievement", root), "spineList", new[] { pane });

        GameObject activeDoor = Kit.Go("ActiveDoor", root, 25, 1.5f);
        Kit.Box(activeDoor, 0.3f, 3);
        Kit.Add<ActiveDoor>(Kit.Go("ActiveDoorFrame", root, 25, 0), "door", activeDoor.transform,
            "openPosition", Mark(root, "ActiveDoorOpen", 25, 4.6f), "closedPosition", Mark(root, "ActiveDoorClosed", 25, 1.5f), "switchStateTime", 10f);
    }

    static void Underground(Transform root, ZuckoController zucko)
    {
        GameObject gull = Kit.Go("Seagull", root, 6, 0);
        Kit.Box(gull, 0.4f, 0.4f, true).offset = new Vector2(0, 0.2f);
        SeagullController seagull = Kit.Add<SeagullController>(gull,
            "lowerLeftCornerLimit", Mark(root, "GullLowerLeft", Course.Left, Course.Bottom), "upperRightCornerLimit", Mark(root, "GullUpperRight", Course.Right, Course.Top),
            "walkEnabled", true, "leftWalkLimit", Mark(root, "GullLeft", 5, 0), "rightWalkLimit", Mark(root, "GullRight", 7, 0));
        Kit.Spine(gull, new object[] { seagull });

        GameObject tunnel = Kit.Go("Underground", root, 15, 0);
        Kit.Box(Kit.Go("Ceiling", tunnel.transform, 6, 3.5f), 12, 0.3f);
        Kit.Add<EnteringUndergroundController>(tunnel, "reverbZone", tunnel.AddComponent<AudioReverbZone>(), "zucko", zucko,
            "undergroundLimit", Mark(tunnel.transform, "UndergroundLimit", 0, 0));
    }

    static Transform Mark(Transform parent, string name, float x, float y)
    {
        return Kit.Go(name, parent, x, y).transform;
    }

    // A surface trigger 0.3 high on the ground.
    static GameObject Pool(Transform root, string name, string tag, float x, float width)
    {
        GameObject pool = Kit.Go(name, root, x, 0.15f);
        pool.tag = tag;
        Kit.Box(pool, width, 0.3f, true);
        pool.AddComponent<WaterHazard>();
        return pool;
    }

    // The splash scripts place and show the skeleton's parent, so the skeleton sits one level below.
    static void Splash<T>(GameObject owner) where T : MonoBehaviour
    {
        T script = owner.AddComponent<T>();
        Kit.Spine(Kit.Go("Splash", Kit.Go("SplashOrigin", owner.transform).transform), new object[] { script });
    }

    static SpriteRenderer Part(GameObject belt, float x, float y)
    {
        SpriteRenderer part = Kit.Go("BeltPart", belt.transform, x, y).AddComponent<SpriteRenderer>();
        part.size = new Vector2(2, 0.1f);
        return part;
    }
}
