/*
 * Registers every scene by name with Engine and pairs each with a builder that creates its
 * objects. The builders are handed over as delegates, not called here. The shown builders set up
 * singletons and a main camera, then add the scene's manager script to an object tagged "Manager".
 * Next they create the objects, materials, images and buttons that manager reads, store them in
 * its fields, and point buttons at its methods, such as _GoToMap. The three text scenes share
 * Story, which builds their canvas and returns the Fade they keep.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The scenes, built in code: only the objects, components and field values that each scene's
/// scripts read, with the names and tags they look for.
/// </summary>
static partial class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Title", Title);
        Engine.AddScene("StartText", () =>
        {
            // The manager is created before Story so that its _GoToMap can be handed to the
            // Continue button; the returned Fade is then stored back on it.
            StartTextManager m = Go("Manager", tag: "Manager").Add<StartTextManager>();
            m.fade = Story("startText", m._GoToMap);
        });
        Engine.AddScene("MiddleText", () =>
        {
            MiddleTextManager m = Go("Manager", tag: "Manager").Add<MiddleTextManager>();
            m.fade = Story("middleText", m._GoToMap);
        });
        Engine.AddScene("Metatron", () =>
        {
            MetatronManager m = Go("Manager", tag: "Manager").Add<MetatronManager>();
            Go("Metatron").Add<MetatronAnim>().gameObject.Anim();
            // A null key makes Story add no text object, so this scene gets only the Continue
            // button.
            m.fade = Story(null, m._GoToMap);
        });
        Engine.AddScene("EndText", EndText);
        Engine.AddScene("Map_Transition", MapTransition);
        Engine.AddScene("Pieces", Pieces);
        Engine.AddScene("Map", Map);
        // Each lambda captures its own foreach variable (C# 5 and later), so each registered level
        // builds its own level rather than the last one.
        foreach (string level in LevelNames())
            Engine.AddScene(level, () => Level(level));
    }

    static void Title()
    {
        Singletons();
        Camera("MainCamera");
        Go("Analytics").Add<UnityAnalyticsIntegration>();
        Go("PushNotifications").Add<PushNotifications>();
        GameObject manager = Go("Title", tag: "Manager");
        TitleManager title = manager.Add<TitleManager>();
        GameObject visuals = Go("Visuals");
        // Six children of "Visuals", named from 1: ps[0] is Visual1 and ps[5] is Visual6.
        title.ps = new GameObject[6];
        for (int i = 0; i < 6; i++)
            title.ps[i] = Go("Visual" + (i + 1), visuals.transform);
        title.ballMat = new Material("Ball");
        title.chaosMat = new Material("BallChaos");
        title.mr = Go("Ball").Mesh(title.ballMat);
        Transform canvas = Canvas().transform;
        title.gradientImages = new[] { Img(canvas, "Gradient") };
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Img(canvas, "Star" + i).gameObject;
            star.Anim(false);
            star.Add<SecondsDelay>();
        }
        // The play button's border and text are stored on the title manager, which reads them
        // later.
        Button play = Btn(canvas, "Play", title._GoToMap);
        title.buttonBorder = Img(play.transform, "Border");
        title.playText = Tr(play.transform, "Text", "play");
        Tr(Btn(canvas, "Exit", title._ExitGame).transform, "Text", "exit");
        Tr(Btn(canvas, "Reset", title._ResetPlayerPrefs).transform, "Text", "reset");
        Settings(canvas);
        // Title keeps only the fade's animator, while the story scenes keep the Fade itself.
        title.fade = Fade(canvas).animator;
    }

    /// <summary>The story scenes: a text and a button that goes on. Gives the scene's fade.</summary>
    static Fade Story(string key, UnityEngine.Events.UnityAction goOn)
    {
        Singletons();
        Camera("MainCamera");
        Transform canvas = Canvas().transform;
        if (key != null)
            Tr(canvas, "Text", key);
        Tr(Btn(canvas, "Continue", goOn).transform, "Text", "continue");
        return Fade(canvas);
    }

    static void EndText()
    {
        Singletons();
        Camera("MainCamera");
        EndTextManager manager = Go("Manager", tag: "Manager").Add<EndTextManager>();
        GameObject ball = Go("Ball", y: -13);
        manager.ball = ball.transform;
        // The ball starts with the white matStart; matEnd has the colour (0.2, 0.72, 0.76) and is
        // only stored here.
        manager.matStart = new Material("BallStart");
        manager.matStart.color = Color.white;
        manager.matEnd = new Material("BallEnd");
        manager.matEnd.color = new Color(0.2f, 0.72f, 0.76f);
        manager.mr = ball.Mesh(manager.matStart);
        Transform canvas = Canvas().transform;
        GameObject text = Tr(canvas, "Text", "endText").gameObject;
        text.Anim();
        // EndContainer gets a link back to the manager through et.
        text.Add<EndContainer>().et = manager;
        manager.fade = Fade(canvas);
    }

    static void MapTransition()
    {
        Singletons();
        Camera camera = Camera("MainCamera");
        Go("Manager", tag: "Manager").Add<TransitionManager>();
        // ChangeWorlds sits on the camera object and gets that object's animator.
        ChangeWorlds change = camera.gameObject.Add<ChangeWorlds>();
        change.cameraAnimator = camera.gameObject.Anim();
        change.fade = Fade(Canvas().transform);
    }

    static void Pieces()
    {
        Singletons();
        Camera camera = Camera("MainCamera");
        PieceManager manager = Go("Manager", tag: "Manager").Add<PieceManager>();
        manager.cam = camera;
        manager.lightbeamMat = new Material("Lightbeam");
        manager.particlesChaos = Go("ParticlesChaos", active: false);
        GameObject pieces = Go("Pieces");
        manager.pieces = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten pieces: i 0 to 4 give Piece1 to Piece5, and i 5 to 9 give ChaosPiece1 to
            // ChaosPiece5 through i % 5 + 1 (i = 7 gives ChaosPiece3). All start inactive, and
            // manager.pieces keeps the same order.
            GameObject piece = Go((i < 5 ? "Piece" : "ChaosPiece") + (i % 5 + 1), pieces.transform, active: false);
            piece.Anim();
            piece.Add<PieceAnimator>().pm = manager;
            manager.pieces[i] = piece;
        }
        Transform canvas = Canvas().transform;
        // No click handler is passed because popUp does not exist until PopUp returns; its
        // _GoToMap is added on the next line.
        PopUpPiece popUp = PopUp<PopUpPiece>(canvas, "PopUpPiece", "Continue", null);
        popUp.button.onClick.AddListener(popUp._GoToMap);
        // Ten sprites, the same count as the pieces above.
        popUp.sprites = Sprites("piece_", 10);
        popUp.image = Img(popUp.transform, "Image");
        GlowEffect glow = popUp.image.gameObject.Add<GlowEffect>();
        glow.image = popUp.image;
        // The glow image is a child of the piece image, and both are given to GlowEffect.
        glow.glow = Img(popUp.image.transform, "Glow");
        popUp.image.gameObject.Add<GlowController>();
        popUp.leveltext = Txt(popUp.transform, "Pieces");
        popUp.fade = Fade(canvas);
        // The manager gets the pop-up last, once all of its fields are filled.
        manager.popUpPiece = popUp;
    }
}
