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
// Level10  NotStationaryLiftController x=4.2..5.8 as on Level05; MetroSwitch: the station x=14..25 y<3 (a ball
//          entering pauses the radio until the golfer passes x=25), the train x=18..22, 1.2 high, whose railed
//          roof throws the switch (cinematic camera, the signal flag x=23.5 goes up, MetroBoy x=16 runs off)
// Level11  ThreePlatforms: the first x=14..16 at y=8 (above the walking zones, so the golfer flies and lands on
//          it) sinks to y=4 as the second x=18..20 rises from y=4 to 8, the third x=22..24 at y=8;
//          RuinController divider x=25.5 (the golfer crosses it followed by the camera)
// Level12  RukaController: the palm x=18..22 at y=8 tilts with the golfer, the ball and its flag; MaskController
//          house x=4..7 (its mask shows while the golfer is in it); ColliderController gate x=15, open once a ball
//          enters x=13.1..14.9
// Level13  flight nodes as on Level08; MoovingStepsController steps x=14..19 rising from y=0 to 1 onto a landing
//          x=19..21; HorizontalGlassController glass floor x=22..26 at y=8
// Level14  RampaScript ramp x=4..6 up to y=0.6; SimpleMoovinSteps x=15..19 rising to y=1.25 onto a landing
//          x=19..21; CarryingGarbageController bags at y=6 moving left from x=26 to 14
// Level15  MuseumHiddeRoom switch x=4 slides the floor x=14..18 at y=1.4 to x=18..22 and fades the covers of the
//          room under it; BasketaballAchievement hoop at (23, 4)
// Level16  SomaMusicController x=24: muffled until the door switch x=4 opens the door x=14, open for good once
//          the glass x=20 breaks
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
            case "Level10":
                LiftAndMetro(root);
                break;
            case "Level11":
                PlatformsAndRuin(root);
                break;
            case "Level12":
                HandMaskAndGate(root);
                break;
            case "Level13":
                StepsAndFloorGlass(root);
                break;
            case "Level14":
                SimpleStepsRampAndGarbage(root);
                break;
            case "Level15":
                MuseumAndBasket(root);
                break;
            case "Level16":
                MuffledMusic(root);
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
        Lift<LiftController>(root);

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
        DoorSwitch(root);
        // Node 8 stands in the door.
        FlyingGrid(root);
        GlassController pane = Glass(root);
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

    // A lift at x=5 that rides up to y=4; a wall at x=5.85 stops rolling balls on its floor.
    static void Lift<T>(Transform root) where T : LiftController
    {
        GameObject lift = Kit.Go("Lift", root, 5, 0);
        Transform cabine = Kit.Go("Cabine", lift.transform).transform;
        Kit.Box(Kit.Go("Floor", cabine, 0, -0.05f), 1.6f, 0.1f);
        Kit.Box(Kit.Go("ShaftWall", root, 5.85f, 0.6f), 0.1f, 1.2f);
        Kit.Add<T>(lift, "firstPosition", Mark(lift.transform, "Bottom", 0, 0), "secondPosition", Mark(lift.transform, "Top", 0, 4),
            "cabine", cabine, "floorCollider", Kit.Box(Kit.Go("FloorTrigger", cabine, 0, 0.2f), 1.6f, 0.4f, true));
    }

    // The door switch at x=4 opens the door at x=14 (flight node 8).
    static SwitchDoorController DoorSwitch(Transform root)
    {
        GameObject button = Kit.Go("DoorSwitch", root, 4, 0.3f);
        Kit.Box(button, 0.3f, 0.6f, true);
        GameObject door = Kit.Go("Door", root, 14, 1.5f);
        Kit.Box(door, 0.3f, 3);
        SwitchDoorController controller = Kit.Add<SwitchDoorController>(button, "door", door.transform,
            "closedPosition", Mark(root, "DoorClosed", 14, 1.5f), "openedPosition", Mark(root, "DoorOpened", 14, 4.6f), "nodeID", 8);
        Kit.Spine(button, new object[] { controller });
        return controller;
    }

    // Flight nodes 2 apart at y=1 from x=-2 to 28.
    static void FlyingGrid(Transform root)
    {
        GameObject grid = Kit.Go("FlyingGrid", root);
        Transform nodes = Kit.Go("Nodes", grid.transform).transform;
        for (int i = 0; i < 16; i++)
            Kit.Go("Node" + i, nodes, -2 + 2 * i, 1);
        Kit.Add<AdvanceFlyingGrid>(grid, "nodes", nodes, "linkDistance", 2.1f);
    }

    // A glass pane x=20, 2 high.
    static GlassController Glass(Transform root)
    {
        GameObject glass = Kit.Go("Glass", root, 20, 1);
        glass.tag = Tags.WINDOW;
        Kit.Box(glass, 0.2f, 2, true);
        GlassController pane = Kit.Add<GlassController>(glass, "glassCollider", Kit.Box(Kit.Go("Pane", glass.transform), 0.2f, 2),
            "breakZone", Kit.Box(Kit.Go("BreakZone", glass.transform), 0.6f, 2, true));
        Kit.Spine(glass, new object[] { pane }, "wholeAnimationName", 1f);
        return pane;
    }

    static void LiftAndMetro(Transform root)
    {
        Lift<NotStationaryLiftController>(root);

        // Rails at the ends of the train's roof go when the switch is thrown; the camera limits that it
        // moves are the course's.
        GameObject station = Kit.Go("Metro", root, 19.5f, 1.5f);
        Kit.Box(station, 11, 3, true);
        Transform train = Kit.Go("Train", root, 20, 0.6f).transform;
        Kit.Box(train.gameObject, 4, 1.2f);
        GameObject flag = Kit.Go("SignalFlag", root, 23.5f, 1.5f);
        flag.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("flag");
        Kit.Add<MetroSwitch>(station, "bottomLeft", GameObject.Find("LowerLeftCornerLimit").transform,
            "topRight", GameObject.Find("UpperRightCornerLimit").transform,
            "secondBottomLeft", Mark(root, "MetroLowerLeft", Course.Left, Course.Bottom - 3), "secondTopRight", Mark(root, "MetroUpperRight", Course.Right, Course.Top + 5),
            "safeCollider1", Kit.Box(Kit.Go("RoofRailLeft", train, -1.95f, 0.75f), 0.1f, 0.3f), "safeCollider2", Kit.Box(Kit.Go("RoofRailRight", train, 1.95f, 0.75f), 0.1f, 0.3f),
            "flag", flag, "secondFlagPosition", Mark(root, "SignalFlagSwitched", 23.5f, 3), "trainRoof", Kit.Box(Kit.Go("TrainRoof", train, 0, 0.75f), 4, 0.3f, true),
            "bestCameraTransform", Mark(root, "MetroCamera", 20, 1), "reverbZone", station.AddComponent<AudioReverbZone>(), "exitPosition", Mark(root, "MetroExit", 25, 0));

        GameObject boy = Kit.Go("MetroBoy", root, 16, 0);
        MetroBoy metroBoy = Kit.Add<MetroBoy>(boy, "runTarget", Mark(root, "MetroBoyGone", 12, 0));
        Kit.Spine(boy, new object[] { metroBoy }, "readyAnimationName", 1f, "runAnimationName", 0.6f);
    }

    static void PlatformsAndRuin(Transform root)
    {
        Transform p = Kit.Go("ThreePlatforms", root).transform;
        GameObject first = Platform(p, "FirstPlatform", 15, 8);
        Kit.Add<ThreePlatforms>(p.gameObject, "FirstPlatform", first, "SecondPlatform", Platform(p, "SecondPlatform", 19, 4),
            "FirstPlatformBotPos", Mark(p, "FirstPlatformBottom", 15, 4), "SecondPlatformTopPos", Mark(p, "SecondPlatformTop", 19, 8),
            "ThirdPlatform", Platform(p, "ThirdPlatform", 23, 8), "triggerCollider", Kit.Box(Kit.Go("Trigger", first.transform, 0, 0.15f), 2, 0.3f, true));

        // A black cover over the ruin, off while the golfer crosses; the reverb line lies under the
        // ground, so the radio plays on.
        GameObject ruin = Kit.Go("Ruin", root, 25.5f, 0);
        GameObject cover = Kit.Go("BlackCover", ruin.transform, 2, 2);
        cover.AddComponent<SpriteRenderer>().size = new Vector2(4, 4);
        GameObject flare = Kit.Go("Flare", ruin.transform, 2, 1);
        flare.AddComponent<ParticleSystem>();
        Kit.Add<RuinController>(ruin, "dividerLine", ruin.transform, "reverbZoneDividerLine", Mark(ruin.transform, "RuinFloor", 0, -0.5f),
            "uperRightCorner", GameObject.Find("UpperRightCornerLimit"), "blackCover", cover, "flare", flare, "reverbZone", ruin.AddComponent<AudioReverbZone>());
    }

    static void HandMaskAndGate(Transform root)
    {
        GameObject ruka = Kit.Go("Ruka", root, 20, 8);
        Transform hand = Kit.Go("Hand", ruka.transform).transform;
        Kit.Box(Kit.Go("Palm", hand, 0, -0.1f), 4, 0.2f);
        GameObject flag = Kit.Go("HandFlag", root, 21.6f, 8.6f);
        flag.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("flag");
        Kit.Add<RukaController>(ruka, "hand", hand, "flagAndHole", flag.transform, "floorCollider", Kit.Box(Kit.Go("PalmFloor", hand, 0, 0.3f), 4, 0.6f, true));

        GameObject house = Kit.Go("HouseMask", root, 5.5f, 1.5f);
        house.AddComponent<SpriteMask>();
        Kit.Add<MaskController>(house, "collider2D", Kit.Box(house, 3, 3, true));

        GameObject gateTrigger = Kit.Go("GateTrigger", root, 14, 0.5f);
        Kit.Box(gateTrigger, 1.8f, 1, true);
        Kit.Add<ColliderController>(gateTrigger, "myCollider2D", Kit.Box(Kit.Go("Gate", root, 15, 0.75f), 0.2f, 1.5f), "enableOrDisable", false);
    }

    static void StepsAndFloorGlass(Transform root)
    {
        FlyingGrid(root);

        // Steps 0.5 wide and 0.25 high at 1 unit a second; a ball that touches them short of x=18.5
        // rides.
        GameObject escalator = Kit.Go("MoovingSteps", root, 14, 0);
        GameObject step = Kit.Go("StepPrefab", root);
        step.SetActive(false);
        Kit.Add<SingleStepController>(step, "spriteRenderer", step.AddComponent<SpriteRenderer>(), "collider", Kit.Edge(step, Vector2.zero, new Vector2(0.5f, 0)));
        Kit.Add<MoovingStepsController>(escalator, "startCount", 2, "middleCount", 4, "endCount", 2,
            "maskStart", Kit.Go("MaskStart", escalator.transform).AddComponent<SpriteMask>(), "maskEnd", Kit.Go("MaskEnd", escalator.transform).AddComponent<SpriteMask>(),
            "stepPrefab", step.GetComponent<SingleStepController>(), "triggerCollider", Kit.Box(Kit.Go("Trigger", escalator.transform, 2.25f, 0.8f), 4.5f, 1.6f, true),
            "stepsCollider", Kit.Box(Kit.Go("Steps", escalator.transform, 2.5f, 0.75f), 5, 1.5f, true), "stepOffset", new Vector2(0.5f, 0.25f), "speedFactor", 2f);
        Kit.Box(Kit.Go("Landing", root, 20, 0.5f), 2, 1);

        // Above the walking zones, so the golfer flies to a ball on the glass.
        GameObject glass = Kit.Go("FloorGlass", root, 24, 8);
        Kit.Box(glass, 4, 0.6f, true);
        HorizontalGlassController pane = Kit.Add<HorizontalGlassController>(glass, "glassCollider", Kit.Box(Kit.Go("Pane", glass.transform), 4, 0.1f),
            "topZuckoBreakZone", Kit.Box(Kit.Go("TopBreakZone", glass.transform, 0, 0.3f), 4, 0.6f, true),
            "leftLimitPosition", Mark(glass.transform, "LeftLimit", -1.8f, 0.2f), "rightLimitPosition", Mark(glass.transform, "RightLimit", 1.8f, 0.2f));
        Kit.Spine(glass, new object[] { pane });
    }

    static void SimpleStepsRampAndGarbage(Transform root)
    {
        GameObject ramp = Kit.Go("Ramp", root, 4, 0);
        Kit.Edge(ramp, Vector2.zero, new Vector2(2, 0.6f), new Vector2(2, 0));
        Kit.Box(Kit.Go("RampTrigger", ramp.transform, 0.3f, 0.3f), 0.6f, 0.6f, true).gameObject.AddComponent<RampaScript>();

        // Drawn steps 0.5 wide and 0.25 high at 1 unit a second; a ball entering x=15..16 rides.
        GameObject escalator = Kit.Go("SimpleMoovinSteps", root, 15, 0);
        BoxCollider2D trigger = Kit.Box(escalator, 1, 0.6f, true);
        trigger.offset = new Vector2(0.5f, 0.3f);
        GameObject step = Kit.Go("Step", escalator.transform);
        Transform maskStart = Kit.Go("MaskStart", escalator.transform).transform;
        Transform maskEnd = Kit.Go("MaskEnd", escalator.transform).transform;
        Kit.Go("StartPoint", maskStart);
        Kit.Go("EndPoint", maskEnd);
        Kit.Add<SimpleMoovinSteps>(escalator, "stepPrefab", step.AddComponent<SpriteRenderer>(), "startCount", 2, "middleCount", 4, "endCount", 2,
            "minOrderInLayer", 10, "stepWidth", 0.5f, "stepVerticalMove", 0.25f, "speed", 1f,
            "maskStart", maskStart.gameObject.AddComponent<SpriteMask>(), "maskEnd", maskEnd.gameObject.AddComponent<SpriteMask>(),
            "triggerCollider", trigger, "zuckoShouldRideCollider", Kit.Box(Kit.Go("RideZone", escalator.transform, -0.5f, 1), 2, 2, true),
            "cameraZPozition", -20f);
        Kit.Box(Kit.Go("Landing", root, 20, 0.625f), 2, 1.25f);

        GameObject bag = Kit.Go("GarbageBag", root, 26, 6.3f);
        bag.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("garbage_bag");
        Kit.Add<CarryingGarbageController>(Kit.Go("GarbageBelt", root, 20, 6), "garbageBag", bag,
            "leftLimit", Mark(root, "GarbageLeft", 14, 6), "rightLimit", Mark(root, "GarbageRight", 26, 6), "speed", 2f, "numberOfBags", 4);
    }

    static void MuseumAndBasket(Transform root)
    {
        GameObject button = Kit.Go("MuseumSwitch", root, 4, 0.3f);
        Kit.Box(button, 0.3f, 0.6f, true);
        GameObject floor = Kit.Go("MovingFloor", root, 16, 1.4f);
        Kit.Box(floor, 4, 0.2f);
        MuseumHiddeRoom room = Kit.Add<MuseumHiddeRoom>(button, "cover", Cover(root, "Cover", 15), "cover2", Cover(root, "Cover2", 17),
            "movingFloor", floor.transform, "closedPosition", Mark(root, "FloorClosed", 16, 1.4f), "openedPosition", Mark(root, "FloorOpened", 20, 1.4f));
        Kit.Spine(button, new object[] { room });

        // A board behind the hoop.
        GameObject hoop = Kit.Go("Hoop", root, 23, 4);
        Kit.Box(hoop, 0.6f, 0.3f, true);
        hoop.AddComponent<BasketaballAchievement>();
        Kit.Box(Kit.Go("Board", hoop.transform, 0.45f, 0.5f), 0.1f, 1.2f);
    }

    static void MuffledMusic(Transform root)
    {
        SwitchDoorController door = DoorSwitch(root);
        GlassController glass = Glass(root);
        // The music behind the door plays from the start, muffled.
        GameObject music = Kit.Go("SomaMusic", root, 24, 1);
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = Kit.Clip("soma_music", 180);
        source.loop = true;
        source.volume = 0.2f;
        source.Play();
        music.AddComponent<AudioLowPassFilter>().cutoffFrequency = 800;
        Kit.Add<SomaMusicController>(music, "switchDoorController", door, "glassController", glass, "maxVolume", 0.8f, "maxCuttOff", 22000f);
    }

    static SpriteRenderer Cover(Transform root, string name, float x)
    {
        SpriteRenderer cover = Kit.Go(name, root, x, 0.7f).AddComponent<SpriteRenderer>();
        cover.size = new Vector2(2, 1.4f);
        return cover;
    }

    static GameObject Platform(Transform parent, string name, float x, float y)
    {
        GameObject platform = Kit.Go(name, parent, x, y);
        Kit.Box(Kit.Go("Deck", platform.transform, 0, -0.1f), 2, 0.2f);
        return platform;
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
