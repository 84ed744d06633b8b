/*
 * Builds a level scene from its name and wires each script's fields to the objects it uses. Level
 * sets up, in order, the singletons, the camera and the level manager with its ball prefabs, the
 * field edges, the blocks, and then the canvas with its HUD, shop, hints and pause, win and lose
 * pop-ups. It finishes with the tutorial or finale that only some levels have. The helpers lower
 * down build the blocks: Body makes the shared collider and renderer, Block and Shape add block
 * scripts on top of it, and Extra picks the second block from the level number.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Scenes
{
    /// <summary>
    /// A level: the camera at the origin, blocks above, the field's edges out of sight. Each level
    /// holds a normal block; from level 5 on, one more kind of block by turns (see README).
    /// </summary>
    static void Level(string name)
    {
        // Each scene builds the singletons again, so a level can be loaded first.
        Singletons();
        Camera("MainCamera").gameObject.Tween("Shake");
        GameObject manager = Go("Manager", tag: "Manager");
        // Levels "4" and "96" get their own manager subclasses; every other name gets the plain
        // LevelManager.
        LevelManager level = name == "4" ? manager.Add<Level4Manager>() : name == "96" ? manager.Add<Level96>() : manager.Add<LevelManager>();
        BallManager balls = level.ballManager = manager.Add<BallManager>();
        balls.ballPrefab = Ball("Ball");
        balls.ballChaosPrefab = Ball("BallChaos");
        GameObject impact = Impact("Impact"), impactChaos = Impact("ImpactChaos");

        // The four trigger edges carry DestroyBall and box in the field, with scale as collider
        // size. Bottom and Top are 12 wide at y = ±11, so their inner faces are at ±10.5. Left and
        // Right are 24 tall at x = ±6.5, so their inner faces are at ±6.
        Transform field = Go("Field").transform;
        Edge(field, "Bottom", 0, -11, 12, 1);
        Edge(field, "Top", 0, 11, 12, 1);
        Edge(field, "Left", -6.5f, 0, 1, 24);
        Edge(field, "Right", 6.5f, 0, 1, 24);

        Transform blocks = Go("Blocks", tag: "Blocks").transform;
        Transform help = Go("Help", blocks, tag: "Ayuda").transform;
        // Both start hidden under the Help object, just below the camera's centre.
        level.punto = Go("Point", help, 0, -6, false);
        level.flecha = Go("Arrow", help, 0, -5, false);
        // Turns the arrow 160 degrees about z.
        level.flecha.transform.eulerAngles = new Vector3(0, 0, 160);
        // Every level has this normal block at (-2, 4); the extra block goes at (2, 4), mirroring
        // it.
        Block<BlockManager>(blocks, "Block", -2, 4, impact, impactChaos);
        // A name that is not a number counts as 5, so it gets the first extra kind. Levels below 5
        // and level 96 and above get no extra block.
        if (!int.TryParse(name, out int number))
            number = 5;
        if (number >= 5 && number < 96)
            Extra(number, blocks, impact, impactChaos);
        level.chaosParticles = Go("ChaosParticles", active: false);

        Canvas canvas = Canvas();
        canvas.gameObject.Add<GradientCamera>().c = canvas;
        Transform ui = canvas.transform;
        GradientLevel gradient = Go("Gradient", ui).Add<GradientLevel>();
        gradient.gradient = Img(gradient.transform, "Top");
        gradient.abajo = Img(gradient.transform, "Bottom");
        level.timeline = Img(ui, "Timeline");
        level.timeline.gameObject.Anim(false);
        level.timeline.gameObject.Add<TimeLineController>();
        Animator hud = Go("HUD", ui).Anim();
        LevelButton buttons = Go("Buttons", ui).Add<LevelButton>();
        // The lambda reads level.shop when it is clicked, not now, so it works even though the
        // shop is only assigned a few lines further down.
        level.livesManager = Lives(ui, hud, () => level.shop.ShowWithPause());
        Life life = Go("Heart", level.livesManager.transform).Add<Life>();
        life.animator = life.gameObject.Anim(false);
        life.image = life.gameObject.Add<Image>();
        DiamondsManager diamonds = Diamonds(ui, () => level.shop.ShowWithPause());
        // Unlike the map's shop, this one is closed through LevelButton._UnShop. Passing null for
        // the hint action leaves the shop's own _Get1Help on its hint button.
        level.shop = Shop<ShopManager>(ui, "Shop", diamonds, level.livesManager, false, buttons._UnShop, null);
        Btn(level.shop.transform, "Premium", buttons._PurchasePremium);
        level.helpManager = Hints<Ayuda>(ui, "Hints", level.shop, null);

        // Retry is the pop-up's main button; retry keeps its Image.
        PopUpPause pause = level.popupPause = PopUp<PopUpPause>(ui, "PopUpPause", "Retry", buttons._RetryLevel);
        pause.retry = pause.button.GetComponent<Image>();
        pause.buttonMap = Btn(pause.transform, "Map", buttons._GoToMap);
        pause.buttonShop = Btn(pause.transform, "Shop", level.Shop);
        pause.buttonContinue = Btn(pause.transform, "Continue", buttons._UnPaused);
        pause.estrellas = Txt(pause.transform, "Stars");
        pause.levelNumber = Txt(pause.transform, "Level");
        Button pauseButton = Btn(ui, "PauseButton", pause.Pause);
        pauseButton.gameObject.Add<ColorButtonPro>();
        Image icon = Img(pauseButton.transform, "Icon");
        icon.gameObject.Add<ColorButton>().i = icon;

        // Made with no click action, so that QuitPurchases can be added once the pop-up exists.
        PopUpShotHelp shotHelp = PopUp<PopUpShotHelp>(ui, "PopUpShotHelp", "Ok", null);
        shotHelp.buttonOk = shotHelp.button;
        shotHelp.button.onClick.AddListener(shotHelp.QuitPurchases);
        shotHelp.pause = pause;
        shotHelp.currentHelps = Txt(shotHelp.transform, "Hints");
        shotHelp.bPrecio1 = Btn(shotHelp.transform, "Buy", level._Get1Help);
        shotHelp.bPrecio2 = Btn(shotHelp.transform, "Shop", level.Shop);
        shotHelp.simbolo = Img(shotHelp.transform, "Symbol");
        shotHelp.ayudas = Txt(shotHelp.transform, "Label");
        // The lambda captures shotHelp, which is already built on the lines above.
        Btn(pause.transform, "Hints", () => shotHelp.Show(true));

        PopUpWin win = level.popupWin = PopUp<PopUpWin>(ui, "PopUpWin", "Map", buttons._GoToMap);
        Btn(win.transform, "Retry", buttons._RetryLevel);
        win.stars = StarRow(win.transform);
        LevelText awesome = Go("Awesome", win.transform).Add<LevelText>();
        awesome.smartKey = "awesome";
        win.awesome = awesome;
        win.threeStarsButton = Btn(win.transform, "Get3Stars", buttons._Get3Stars);
        // Both buttons lead to the same three-star handler.
        win.moreStars = Btn(win.transform, "MoreStars", buttons._Get3Stars);
        win.adButton = Btn(win.transform, "Video", buttons._WatchVideo).gameObject;
        win.firstSocial = Go("FirstSocial", win.transform);
        win.socialButtons = Go("Social", win.transform);
        Btn(win.socialButtons.transform, "Facebook", buttons._ShareFacebook);
        Btn(win.socialButtons.transform, "Twitter", buttons._ShareTwitter);

        PopUpLose lose = level.popupLose = PopUp<PopUpLose>(ui, "PopUpLose", "Retry", buttons._RetryLevel);
        lose.mainPanel = Go("Main", lose.transform);
        Transform main = lose.mainPanel.transform;
        // The retry button moves into the Main panel and keeps its local position. It starts
        // non-interactable, so the press command refuses it until the pop-up's script turns it on.
        lose.button.transform.SetParent(main, false);
        lose.button.interactable = false;
        lose.retry = lose.button.GetComponent<Image>();
        lose.buttonMap = Btn(main, "Map", buttons._GoToMap);
        lose.get20Lives = Btn(main, "Get20Lives", buttons._Get20Lives).gameObject;
        lose.adButton = level.buttonWatchVideo = Btn(main, "Video", buttons._WatchVideo).gameObject;
        level.buttonInApp = Btn(main, "Premium", buttons._PurchasePremium).gameObject;
        lose.skipButton = Btn(main, "SkipLevel", buttons._SkipLevel).gameObject;
        lose.skipTextReplace = Txt(main, "NoSkip").gameObject;
        lose.skipTextReplace.SetActive(false);
        lose.grey = Go("Grey", lose.transform);
        // The restore message starts hidden, and the fake shop starts inactive.
        lose.restoreMsg = Btn(lose.transform, "RestoreMessage", lose._MsgShown, false).gameObject;
        lose.fakeShop = Go("FakeShop", lose.transform, active: false);
        lose.restoreButton = Btn(lose.fakeShop.transform, "Restore", lose._FakeRestoreLives);
        level.fade = Fade(ui);

        // Only level 1 has the paged tutorial (three pages) and levels 2 and 3 the plain one. The
        // level 4 and level 96 branches follow from the manager types chosen above.
        if (name == "1")
        {
            PopUpTutorial tutorial = Pages(Go("Tutorial", ui).Add<PopUpTutorial>(), 3);
            tutorial.animator = tutorial.gameObject.Anim();
            Btn(tutorial.transform, "Play", tutorial.DisableTutorial);
        }
        else if (name == "2" || name == "3")
        {
            Tutorial tutorial = Go("Tutorial", ui).Add<Tutorial>();
            tutorial.animator = tutorial.gameObject.Anim();
        }
        else if (level is Level4Manager four)
            HintTutorial(four, ui, pauseButton.gameObject, diamonds);
        else if (level is Level96 last)
            Finale(last);
    }

    /// <summary>Level 4's hint tutorial: a fake hint button and a fake shop that the tutorial drives.</summary>
    static void HintTutorial(Level4Manager level, Transform ui, GameObject pauseIcon, DiamondsManager diamonds)
    {
        // Starts hidden; the tutorial switches it on.
        level.negro = Img(ui, "Dark", false).gameObject;
        level.vidas = level.livesManager.GetComponent<Animator>();
        level.pauseIcon = pauseIcon;
        // An empty array, so there are no strings for the tutorial to go through.
        level.cadenas = new string[0];
        level.dim = diamonds;
        level.ayuda = level.helpManager;
        // The real hint button is hidden during the tutorial. The fake one below stands in for it.
        level.helpManager.gameObject.SetActive(false);
        HelpTutorial tutorial = PopUp<HelpTutorial>(ui, "HelpTutorial", "Ok", null);
        // Built inactive like every pop-up, then switched on so that the tutorial shows as soon as
        // the level starts.
        tutorial.gameObject.SetActive(true);
        tutorial.button.onClick.AddListener(tutorial.NextState);
        tutorial.anim = tutorial.animator;
        tutorial.level = level;
        tutorial.instrucciones = Txt(tutorial.transform, "Instructions");
        tutorial.iconContainer = Go("Icons", ui);
        tutorial.icons = new[] { Go("Icon1", tutorial.iconContainer.transform, active: false), Go("Icon2", tutorial.iconContainer.transform, active: false) };
        tutorial.realShop = level.shop;
        tutorial.realHelp = level.helpManager;
        // The fake shop's hint button moves the tutorial on, instead of buying a hint. Its close
        // button gets Close afterwards, because that method needs the shop object, which only
        // exists once Shop returns.
        tutorial.fakeShop = Shop<FakeShopManager>(ui, "FakeShop", diamonds, level.livesManager, false, null, tutorial.NextState);
        tutorial.fakeShop.button.onClick.AddListener(tutorial.fakeShop.Close);
        // Because a click action is given, Hints does not add Activar, so pressing the fake button
        // only advances the tutorial.
        FakeAyuda fakeHelp = Hints<FakeAyuda>(ui, "FakeHints", tutorial.fakeShop, tutorial.NextState);
        fakeHelp.gameObject.SetActive(false);
        fakeHelp.gameObject.Tween("punchy");
        fakeHelp.tuto = tutorial;
        tutorial.fakeHelp = fakeHelp;
        // This pop-up lives on the tutorial's own object and shares its title, instructions text,
        // button and animator. Its title and texto are the same Text.
        PopUpHaveHelp haveHelp = tutorial.gameObject.Add<PopUpHaveHelp>();
        haveHelp.title = haveHelp.texto = tutorial.title;
        haveHelp.text2 = tutorial.instrucciones;
        haveHelp.button = tutorial.button;
        haveHelp.buttonText = tutorial.buttonText;
        haveHelp.animator = tutorial.animator;
        level.haveHelp = tutorial;
        Go("Intro", ui).Add<anim>().gameObject.Anim();
    }

    static void Finale(Level96 level)
    {
        level.metatron = Go("Metatron", y: 4);
        level.metratronChaos = Go("MetatronChaos", y: 4);
        foreach (GameObject metatron in new[] { level.metatron, level.metratronChaos })
        {
            metatron.Anim();
            metatron.Tween("Vibrar");
        }
        // The normal figure gets 13 sticks and the chaos one 12, numbered from Stick1 under each
        // parent, so a path through the parent tells them apart.
        level.palos = new GameObject[13];
        for (int i = 0; i < 13; i++)
            (level.palos[i] = Go("Stick" + (i + 1), level.metatron.transform)).Mesh();
        level.palosChaos = new GameObject[12];
        for (int i = 0; i < 12; i++)
            (level.palosChaos[i] = Go("Stick" + (i + 1), level.metratronChaos.transform)).Mesh();
        level.gris = new Material("Grey");
    }

    /// <summary>The level's second block, by turns: (number - 5) mod 7 picks the kind.</summary>
    static void Extra(int number, Transform blocks, GameObject impact, GameObject impactChaos)
    {
        switch ((number - 5) % 7)
        {
            case 0:
                // Level 5 gives case 0, 6 gives case 1, and so on; level 12 comes back to case 0,
                // and level 95 gives 90 mod 7 = 6.
                DoubleBlockManager twice = Block<DoubleBlockManager>(blocks, "DoubleBlock", 2, 4, impact, impactChaos);
                twice.anim = twice.gameObject.Anim();
                break;
            case 1:
                // Both the one-side block and the through block have trigger colliders; the
                // one-side block's is also a polygon.
                OneSideBlockManager oneSide = Block<OneSideBlockManager>(blocks, "OneSideBlock", 2, 4, impact, impactChaos, true, true);
                oneSide.anim = oneSide.gameObject.Anim();
                break;
            case 2:
                ThroughBlockManager through = Block<ThroughBlockManager>(blocks, "ThroughBlock", 2, 4, impact, impactChaos, true);
                through.col = through.GetComponent<Collider2D>();
                through.anim = through.gameObject.Anim();
                break;
            case 3:
                Block<UnbreakableBlockManager>(blocks, "UnbreakableBlock", 2, 4, impact, impactChaos);
                break;
            case 4:
                // It counts for nothing, so it stands outside Blocks.
                Block<PerfectBlockManager>(null, "PerfectBlock", 2, 7, impact, impactChaos);
                break;
            case 5:
                ChangingBlockManager changing = Go("ChangingBlock", blocks, 2, 4).Add<ChangingBlockManager>();
                // These prefabs must be set before the shapes are made, because Shape copies them
                // from the manager.
                changing.impactParticlesPrefab = impact;
                changing.impactParticlesPrefab2 = impactChaos;
                changing.time = 2;
                changing.particles = Go("Particles", changing.transform);
                // Each shape gets its own Body at the manager's position, with the collider
                // settings of the block kind it copies.
                changing.shapes = new ChangingBlock[]
                {
                    Shape<ChangingBlock>(changing, "Square"),
                    Shape<DoubleCB>(changing, "Double"),
                    Shape<OneSideCB>(changing, "OneSide", true, true),
                    Shape<ThroughCB>(changing, "Through", true),
                    Shape<UnbreakableCB>(changing, "Unbreakable"),
                };
                break;
            case 6:
                // The Moving parent carries the animator and tag. Its block child sits at local
                // (0, 0), so the block moves with it.
                GameObject moving = Go("Moving", blocks, 2, 4, tag: "Moviendo");
                moving.Anim();
                moving.Add<MovingBlock>().hijo = Block<BlockManager>(moving.transform, "Block", 0, 0, impact, impactChaos).gameObject;
                break;
        }
    }

    static T Shape<T>(ChangingBlockManager manager, string name, bool trigger = false, bool polygon = false) where T : ChangingBlock, new()
    {
        T shape = Body(manager.transform, name, 0, 0, trigger, polygon).Add<T>();
        shape.cbm = manager;
        shape.impactParticlesPrefab = manager.impactParticlesPrefab;
        shape.impactParticlesPrefab2 = manager.impactParticlesPrefab2;
        // Only the double, one-side and through shapes get an Animator, and the through shape also
        // keeps its collider.
        if (shape is DoubleCB twice)
            twice.anim = shape.gameObject.Anim();
        else if (shape is OneSideCB oneSide)
            oneSide.anim = shape.gameObject.Anim();
        else if (shape is ThroughCB through)
        {
            through.col = shape.GetComponent<Collider2D>();
            through.anim = shape.gameObject.Anim();
        }
        return shape;
    }

    static GameObject Ball(string name)
    {
        // Built as a prefab for the BallManager to copy, tagged Player and scaled to 0.8.
        GameObject go = Engine.MakePrefab(Go(name, tag: "Player"));
        go.Scale(0.8f, 0.8f);
        go.Add<CircleCollider2D>();
        go.Mesh();
        Ball ball = go.Add<Ball>();
        ball.rigidBody = go.Add<Rigidbody2D>();
        ball.trajectory = go.Add<LineRenderer>();
        return go;
    }

    static GameObject Impact(string name)
    {
        GameObject go = Engine.MakePrefab(Go(name));
        // The particle system emits 8 particles when it is built, and ParticleKiller goes on the
        // same object.
        go.Add<ParticleSystem>().Emit(8);
        go.Add<ParticleKiller>();
        return go;
    }

    static void Edge(Transform field, string name, float x, float y, float width, float height)
    {
        GameObject go = Go(name, field, x, y);
        go.Scale(width, height);
        go.Add<BoxCollider2D>().isTrigger = true;
        go.Add<DestroyBall>();
    }

    /// <summary>A block's body: a collider, a renderer and the tweens the block scripts play.</summary>
    static GameObject Body(Transform parent, string name, float x, float y, bool trigger = false, bool polygon = false)
    {
        GameObject go = Go(name, parent, x, y);
        // Every block body is put on layer 8, which the hit command uses to tell whether a block
        // is still in play.
        go.layer = 8;
        go.Scale(1.5f, 0.6f);
        (polygon ? (Collider2D)go.Add<PolygonCollider2D>() : go.Add<BoxCollider2D>()).isTrigger = trigger;
        go.Mesh();
        go.Tween("Punch Scale");
        go.Tween("Color Alpha");
        return go;
    }

    static T Block<T>(Transform parent, string name, float x, float y, GameObject impact, GameObject impactChaos, bool trigger = false, bool polygon = false) where T : BlockManager, new()
    {
        GameObject go = Body(parent, name, x, y, trigger, polygon);
        T block = go.Add<T>();
        block.impactParticlesPrefab = impact;
        block.impactParticlesPrefab2 = impactChaos;
        return block;
    }
}
