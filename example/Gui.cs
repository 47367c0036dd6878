/*
 * Builds, in code, the preload scene's managers and persistent canvas, and the menu scene's intro
 * panel. BuildPreload creates the managers and then calls BuildCanvas. BuildCanvas lays out each
 * UI piece with Kit, wires the components together with listeners and field values, and at the end
 * hands the pieces to InGameGui through Kit.Set by field name. The settings, wiki and radio panels
 * are built before the main menu, because the menu and its buttons take references to them. Most
 * panels are switched off right after they are built. BuildMenu makes its own canvas root and
 * builds the intro stars, the disclaimer and the logo for SelectMode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preload scene (the persistent managers and the persistent canvas with the in-game GUI, the
/// main menu, the level select, the radio, the settings and the wiki) and the menu scene (the intro
/// panel). Canvas units: a canvas root sits at the screen's centre, so (0, 0) is the middle.
/// </summary>
public static class Gui
{
    public static void BuildPreload()
    {
        // Makes one SoundClip per SoundType member, in the enum's declaration order. Each gets a
        // blank one-second clip named after the member, so the manager's array covers every type.
        var clips = new System.Collections.Generic.List<SoundClip>();
        foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
            clips.Add(new SoundClip { soundType = type, clip = Kit.Clip(type.ToString()) });
        GameObject sound = Kit.Go("SoundManager");
        sound.AddComponent<AudioSource>();
        Kit.Add<SoundManager>(sound, "clips", clips.ToArray());
        Kit.Go("AchievementManager").AddComponent<AchievementManager>();
        Kit.Go("CloudSyncManager").AddComponent<CloudSyncManager>();
        Kit.Go("LocalizationManager").AddComponent<LocalizationManager>();
        Kit.Go("SceneSwitcher").AddComponent<SceneSwitcher>();
        Kit.Go("PreLoadScene").AddComponent<PreLoadScene>();
        BuildCanvas();
    }

    // The persistent canvas: DontDestroyCanvas keeps it, and with it everything below.
    static void BuildCanvas()
    {
        // The Canvas root gets InGameGui. Its references are filled in at the end of this method,
        // once every piece below exists.
        RectTransform canvas = CanvasRoot("Canvas");
        canvas.gameObject.AddComponent<DontDestroyCanvas>();
        canvas.gameObject.AddComponent<CanvasScalerScript>();
        InGameGui gui = canvas.gameObject.AddComponent<InGameGui>();

        // The indicator's parent is the screen's bottom-left corner.
        RectTransform indicatorCorner = Kit.Rect("ShootIndicatorCorner", canvas, -960, -540, 0, 0);
        // The indicator is 200 by 40 at the corner's origin, so its centre sits on the screen's
        // bottom-left point (-960, -540). The arrow is shifted 100 to the right, half the
        // indicator's width.
        RectTransform indicator = Kit.Rect("ShootIndicator", indicatorCorner, 0, 0, 200, 40);
        RectTransform dotHolder = Kit.Rect("ShootIndicatorDotHolder", indicator, 0, 0, 200, 40);
        // ShootIndicator gets the dot holder, a 200 by 20 dots image inside that holder, and the
        // arrow image, which is a child of the indicator and not of the holder.
        Kit.Add<ShootIndicator>(indicator.gameObject, "dotHolder", dotHolder, "dots", Kit.Image("ShootIndicatorDots", dotHolder, 0, 0, 200, 20).rectTransform,
            "arrow", Kit.Image("ShootIndicatorArrow", indicator, 100, 0, 200, 40).rectTransform);

        // The level select behind the menu: its content hangs from the view's left edge.
        RectTransform select = Kit.Rect("LevelSelect", canvas, 0, 0, 1920, 1080);
        // LevelSelectLeft sits at x -960, the left edge of the 1920-wide select view. The content
        // starts zero wide and 1080 high under it.
        RectTransform content = Kit.Rect("LevelSelectContent", Kit.Rect("LevelSelectLeft", select, -960, 0, 0, 0), 0, 0, 0, 1080);
        // The level item template is built under the select view itself. The CanvasGroup given to
        // SelectLevelScroll is added here, on the same object.
        SelectLevelScroll scroll = Kit.Add<SelectLevelScroll>(select.gameObject, "rectTransform", select, "content", content,
            "levelPrefab", LevelButton(select), "canvasGroup", select.gameObject.AddComponent<CanvasGroup>());
        select.gameObject.SetActive(false);

        // These three are built first because the menu buttons and MainMenu below call into them.
        SettingsPanel settings = MenuPages.BuildSettings(canvas);
        WikiPanel wiki = MenuPages.BuildWiki(canvas);
        RadioPlayer radio = BuildRadio(canvas);

        // The main menu: its buttons slide down into place as they fade in.
        RectTransform menuRect = Kit.Rect("MainMenu", canvas, 0, 0, 1920, 1080);
        // MainMenu holds the radio and the wiki. Settings is reached only through the Settings
        // button's lambda.
        MainMenu menu = Kit.Add<MainMenu>(menuRect.gameObject, "radioPanel", radio, "wikiPanel", wiki);
        RectTransform buttonsRect = Kit.Rect("MenuButtons", menuRect, 0, 400, 1300, 120);
        // TweenFadeButtons gets its own TweenPos on the same rect. Its active position (0, 400)
        // matches where the rect was just placed, with an offset of (0, 100).
        TweenFadeButtons buttons = Kit.Add<TweenFadeButtons>(buttonsRect.gameObject,
            "tween", Kit.Add<TweenPos>(buttonsRect.gameObject, "rectTransform", buttonsRect),
            "activePos", new Vector2(0, 400), "posOffset", new Vector2(0, 100), "canvasGroup", buttonsRect.gameObject.AddComponent<CanvasGroup>());
        // Four buttons 320 apart at -480, -160, 160 and 480, centred in the 1300-wide row.
        // Settings first calls DisableFullScreenScroll on the GUI, then shows the panel.
        Button[] menuButtons =
        {
            LabelButton("MenuSettings", buttonsRect, "Settings", -480, 0, () => { gui.DisableFullScreenScroll(); settings.ShowSettingsPanel(); }),
            LabelButton("MenuWiki", buttonsRect, "Wiki", -160, 0, menu.OpenWiki),
            LabelButton("MenuRadio", buttonsRect, "Radio", 160, 0, menu.FadeInRadio),
            LabelButton("MenuReset", buttonsRect, "Reset", 480, 0, gui.ResetLevel),
        };
        // Both the button row and the whole menu start inactive.
        buttonsRect.gameObject.SetActive(false);
        menuRect.gameObject.SetActive(false);

        // The open/close menu button, hidden until the input asks for it.
        Button openClose = Kit.Button("MenuOpenClose", canvas, gui.OpenCloseMenu, -840, 420, 160, 160);
        // The button starts non-interactable and its centre image at zero scale.
        // OpenCloseMenuButton receives both. At (-840, 420) and 160 square, it spans x -920..-760
        // and y 340..500, the top-left of the 1920 by 1080 canvas.
        openClose.interactable = false;
        Image centre = Kit.Image("MenuOpenCloseImage", openClose.transform, 0, 0, 160, 160);
        centre.transform.localScale = Vector3.zero;
        OpenCloseMenuButton openCloseAnim = Kit.Add<OpenCloseMenuButton>(openClose.gameObject, "button", openClose, "centerImage", centre);

        // The story splash covers the screen between scenes.
        RectTransform splash = Kit.Rect("StorySplash", canvas, 0, 0, 1920, 1080);
        Image splashBackground = Kit.Image("StorySplashBackground", splash, 0, 0, 1920, 1080);
        RectTransform page = Kit.Rect("StoryPage0", splash, 0, 0, 1920, 1080);
        Kit.Text("StoryText0", page, "A new round begins.", 0, 0, 1200, 80);
        // FadePanel goes on the splash root. Its single page is also the only entry given as
        // storyPages below.
        FadePanel splashPanel = splash.gameObject.AddComponent<FadePanel>();
        splash.gameObject.SetActive(false);

        // The shooting tutorial that GuideController drives: press, then drag; the extra step
        // after the first stop points at the menu button.
        RectTransform tutorial = Kit.Rect("Instructions", canvas, 0, 300, 1200, 200);
        GameObject[] tasks = { Kit.Text("TaskPress", tutorial, "Touch and hold to take aim.").gameObject,
            Kit.Text("TaskDrag", tutorial, "Pull back and let go to shoot.").gameObject };
        GameObject extraStep = Kit.Text("TaskMenu", tutorial, "The menu button opens the menu.").gameObject;
        // The skip button is made with no click action. Its listener is added once the
        // InstructionsPanel exists, since SkipTasks needs that instance.
        Button skip = Kit.Button("TaskSkip", tutorial, null, 500, 0);
        InstructionsPanel instructions = Kit.Add<InstructionsPanel>(tutorial.gameObject, "tasks", tasks, "extraStep", extraStep);
        skip.onClick.AddListener(instructions.SkipTasks);
        // All three steps start hidden, including the menu step, so only the panel decides which
        // one appears.
        foreach (GameObject step in new[] { tasks[0], tasks[1], extraStep })
            step.SetActive(false);

        // The scroll list puts the open/close button first, then the four menu buttons in their
        // array order: five rects in all.
        var scrollButtons = new System.Collections.Generic.List<RectTransform> { (RectTransform)openClose.transform };
        foreach (Button b in menuButtons)
            scrollButtons.Add((RectTransform)b.transform);
        gui.buttonLisctForScrolls = scrollButtons.ToArray();
        // The remaining references are set by name through Kit.Set, which also reaches non-public
        // fields. fullScreenScroll receives the level select's SelectLevelScroll.
        Kit.Set(gui, "openMenuButton", openCloseAnim);
        // GetComponent returns the ShootIndicator added to the indicator rect above.
        Kit.Set(gui, "shootIndicator", indicator.GetComponent<ShootIndicator>());
        Kit.Set(gui, "fullScreenScroll", scroll);
        Kit.Set(gui, "mainMenu", menu);
        Kit.Set(gui, "menuButtons", buttons);
        Kit.Set(gui, "storySplash", splashPanel);
        Kit.Set(gui, "splashBackground", splashBackground);
        Kit.Set(gui, "storyPages", new[] { page.gameObject });
    }

    // The level select item to clone (a prefab): the frame is its button, the line leads to the next.
    static SelectLevelButton LevelButton(Transform parent)
    {
        // The template item is 320 by 400. The 200 square frame is the clickable part, and the
        // 120-wide line at x 160 reaches from the frame toward the next item. The item is
        // inactive, so only clones show.
        RectTransform rect = Kit.Rect("LevelButton", parent, 0, 0, 320, 400);
        Image frame = Kit.Image("LevelFrame", rect, 0, 0, 200, 200);
        Button button = frame.gameObject.AddComponent<Button>();
        Image line = Kit.Image("LevelNextLine", rect, 160, 0, 120, 10);
        rect.gameObject.SetActive(false);
        // Locked items get a grey at half intensity, unlocked ones white. The frame swaps between
        // the default and highlighted sprites.
        return Kit.Add<SelectLevelButton>(rect.gameObject, "rectTransform", rect, "buttonRect", frame.rectTransform,
            "button", button, "levelText", Kit.Text("LevelNumber", rect, "", 0, 0, 200, 80),
            "levelName", Kit.Text("LevelName", rect, "", 0, -150, 320, 60),
            "unlockedColor", Color.white, "lockedColor", new Color(0.5f, 0.5f, 0.5f, 1), "frame", frame, "nextLine", line,
            "defaultFrame", Kit.Sprite("LevelFrame"), "highlightedFrame", Kit.Sprite("LevelFrameCurrent"));
    }

    // The radio panel, and the Radio that keeps the music source outside it.
    static RadioPlayer BuildRadio(Transform canvas)
    {
        // The music and interference sources live on Radio's own object, a sibling of the panel
        // under the canvas. The interference clip is half a second long.
        GameObject radioObject = Kit.Go("Radio", canvas);
        AudioSource music = radioObject.AddComponent<AudioSource>();
        AudioSource interference = radioObject.AddComponent<AudioSource>();
        interference.clip = Kit.Clip("interference", 0.5f);

        RectTransform panel = Kit.Rect("RadioPanel", canvas, 0, 0, 1920, 1080);
        Kit.Image("RadioBackground", panel, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.9f);
        Image timerFill = Kit.Image("RadioTimerFill", panel, 0, 100, 400, 400);
        Image volumeFill = Kit.Image("RadioVolumeFill", panel, 0, 100, 500, 500);
        // The volume Scrollbar sits on a 600 by 60 rect at y -250, below the fills and the
        // buttons.
        Scrollbar volume = Kit.Rect("RadioVolume", panel, 0, -250, 600, 60).gameObject.AddComponent<Scrollbar>();
        // Play and Pause share the spot (0, -120) and start with no action. Their listeners are
        // attached once the player exists.
        Button play = LabelButton("RadioPlay", panel, "Play", 0, -120, null);
        Button pause = LabelButton("RadioPause", panel, "Pause", 0, -120, null);
        RadioPlayer player = Kit.Add<RadioPlayer>(panel.gameObject,
            "timer", Kit.Text("RadioTimer", panel, "", 0, 100, 300, 80),
            "visualTimer", Kit.Add<CircleFill>(timerFill.gameObject, "fill", timerFill),
            "visualVolume", Kit.Add<HalfCircleFill>(volumeFill.gameObject, "fill", volumeFill),
            "albumName", Kit.Text("RadioAlbum", panel, "", 0, 380, 800, 60),
            "songName", Kit.Text("RadioSong", panel, "", 0, 320, 800, 60),
            "volumeControl", volume, "audioSource", music,
            "songs", new[] { Kit.Clip("Song1", 8), Kit.Clip("Song2", 12), Kit.Clip("Song3", 20) },
            "playButton", play, "pauseButton", pause);
        play.onClick.AddListener(player.Play);
        pause.onClick.AddListener(player.Pause);
        // Next and Prev sit 300 to either side of Play/Pause. Close sits at the top-right, (860,
        // 480).
        LabelButton("RadioNext", panel, "Next", 300, -120, player.PlayNext);
        LabelButton("RadioPrev", panel, "Prev", -300, -120, player.PlayPrev);
        LabelButton("RadioClose", panel, "Close", 860, 480, player.Close);
        // The scrollbar's new value is ignored here. The listener only notifies the player.
        volume.onValueChanged.AddListener(value => player.OnVolumeChange());
        RectTransform volumeRect = (RectTransform)volume.transform;
        // A handler stored under "RadioVolume" turns a pointer's x into a value: the offset from
        // the bar's centre, divided by its world width, plus 0.5. With centre 960, width 600 and
        // scale 1, x 660 gives 0, 960 gives 0.5 and 1260 gives 1.
        Host.Pointer["RadioVolume"] = point =>
        {
            // The check skips a destroyed scrollbar or one that is inactive in the hierarchy.
            if (volume != null && volume.gameObject.activeInHierarchy)
                volume.value = (point.x - volumeRect.position.x) / (volumeRect.sizeDelta.x * volumeRect.lossyScale.x) + 0.5f;
        };
        // Hidden but active, so the player keeps playing while the panel is closed.
        panel.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        // Radio is given the player and the interference source. The player is returned for
        // MainMenu and the Radio button.
        Kit.Add<Radio>(radioObject, "radioPlayer", player, "interference", interference);
        return player;
    }

    static Button LabelButton(string name, Transform parent, string label, float x, float y, UnityEngine.Events.UnityAction onClick)
    {
        // Every labelled button is 280 by 100, with a 280 by 60 text named after the button plus
        // "Label" centred on it.
        Button button = Kit.Button(name, parent, onClick, x, y, 280, 100);
        Kit.Text(name + "Label", button.transform, label, 0, 0, 280, 60);
        return button;
    }

    // A canvas root at the screen's centre, scaled as CanvasScalerScript scales the canvas.
    static RectTransform CanvasRoot(string name)
    {
        // With no parent, the root's anchored position is its position, so the half-screen values
        // put it at the screen's centre. At 720 pixels high the scale is 720 / 1080 = 0.667, so
        // 1080 canvas units span the height.
        RectTransform root = Kit.Rect(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        root.localScale = Vector3.one * (Screen.height / 1080f);
        return root;
    }

    /// <summary>
    /// The intro panel: SelectMode shows itself, plays the disclaimer when the intro is due, then
    /// opens the current level after the intro's stars.
    /// </summary>
    public static void BuildMenu()
    {
        RectTransform canvas = CanvasRoot("MenuCanvas");
        RectTransform panel = Kit.Rect("SelectMode", canvas, 0, 0, 1920, 1080);

        // A prefab to clone: active, kept under an inactive holder.
        Transform prefabs = Kit.Go("MenuPrefabs", canvas).transform;
        prefabs.gameObject.SetActive(false);
        Image star = Kit.Image("Star", prefabs, 0, 0, 12, 12);
        // The template star is 12 units square. Its StarFade is given minTime 0.5 and maxTime 2.
        StarFade starFade = Kit.Add<StarFade>(star.gameObject, "img", star, "minTime", 0.5f, "maxTime", 2f);

        RectTransform intro = Kit.Rect("Intro", panel, 0, 0, 1920, 1080);
        IntroAnimation introAnim = intro.gameObject.AddComponent<IntroAnimation>();
        RectTransform stars = Kit.Rect("IntroStars", intro, 0, 0, 1920, 1080);
        // Both star layers clone the same StarFade template. Only the sky layer has a TweenPos,
        // which moves it from (0, 0) to (0, -200) with time 10, and PreMenuSceneStars receives
        // that tween.
        Kit.Add<StarsScript>(stars.gameObject, "rect", stars, "starPrefab", starFade);
        RectTransform skyStars = Kit.Rect("IntroSkyStars", intro, 0, 0, 1920, 1080);
        TweenPos sky = Kit.Add<TweenPos>(skyStars.gameObject, "rectTransform", skyStars, "from", Vector2.zero, "to", new Vector2(0, -200), "time", 10f);
        Kit.Add<PreMenuSceneStars>(skyStars.gameObject, "rect", skyStars, "starPrefab", starFade, "tween", sky);

        // The disclaimer background and the logo keep their CanvasGroups' default alpha. Only the
        // disclaimer group starts at 0.
        CanvasGroup background = Kit.Image("DisclaimerBackground", panel, 0, 0, 1920, 1080).gameObject.AddComponent<CanvasGroup>();
        RectTransform disclaimer = Kit.Rect("Disclaimer", panel, 0, 0, 1920, 1080);
        CanvasGroup disclaimerGroup = disclaimer.gameObject.AddComponent<CanvasGroup>();
        disclaimerGroup.alpha = 0;
        Text disclaimerText = Kit.Text("DisclaimerText", disclaimer, "All characters and events in this game are fictitious.", 0, 0, 1600, 120);
        // The disclaimer text fades in over 2, waits 3 before fading out, and fades out over 2.
        Kit.Add<FadeInOutText>(disclaimerText.gameObject, "fadeText", disclaimerText, "fadeInTime", 2f, "fadeOutDelayTime", 3f, "fadeOutTime", 2f);
        CanvasGroup logo = Kit.Image("Logo", panel, 0, 0, 600, 300).gameObject.AddComponent<CanvasGroup>();

        // SelectMode receives the disclaimer group, its background, the logo and the
        // IntroAnimation, under the field names the component declares.
        Kit.Add<SelectMode>(panel.gameObject, "disclamer", disclaimerGroup, "disclamerBckg", background, "QuateviaLogo", logo, "introAnim", introAnim);
    }
}
