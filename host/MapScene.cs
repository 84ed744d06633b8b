/*
 * Builds the map scene and the UI pieces that levels share. The level platforms lie along x, and
 * the same set appears twice: once in the normal world and once in the chaos world below it. Map
 * builds the singletons, the platforms, the player ball, the two cameras and the canvas with its
 * HUD, shop, settings and pop-ups, then gives the ColorManager the images, texts, buttons and
 * highlighters it colours. StarRow, Pages, Lives, Diamonds, Hints and Shop are used by both Map
 * and Level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

static partial class Scenes
{
    /// <summary>The map's length: MapManager and ColorManager keep the cameras between 0 and 260.</summary>
    public const float MapLength = 260;
    /// <summary>The chaos world lies below the normal one.</summary>
    public const float ChaosY = -50;

    /// <summary>
    /// Spreads levels 1 to 96 evenly over the map: level 1 is at 0, level 96 at 260, and each step
    /// is 260 / 95, about 2.74.
    /// </summary>
    public static float LevelX(int level)
    {
        return (level - 1) * MapLength / 95;
    }

    /// <summary>Numbered levels lie along x; the social and star levels above the level that opens them.</summary>
    public static Vector2 PlatformPosition(string name)
    {
        // A name that is not a number must split on '_' into at least three parts, with whole
        // numbers in the first and third; otherwise int.Parse or the index throws.
        if (int.TryParse(name, out int level))
            return new Vector2(LevelX(level), 0);
        string[] parts = name.Split('_');
        // The first part gives the level that opens it, and the third part its place in a row 1.2
        // apart at y = 3. For parts 12, any, 2: x = 11 × 260 / 95 + 1.2 ≈ 31.31.
        return new Vector2(LevelX(int.Parse(parts[0])) + (int.Parse(parts[2]) - 1) * 1.2f, 3);
    }

    public static IEnumerable<string> LevelNames()
    {
        // The numbered levels stop below MAXLEVEL, while the other kinds each count from 1 up to
        // and including their maximum.
        for (int i = 1; i < MapManager.MAXLEVEL; i++)
            yield return i.ToString();
        for (int i = 1; i <= MapManager.MAXFBLEVEL; i++)
            yield return MapManager.PREFFB + i;
        for (int i = 1; i <= MapManager.MAXSTARLEVEL; i++)
            yield return MapManager.PREFSTAR + i;
        for (int i = 1; i <= MapManager.MAXTWLEVEL; i++)
            yield return MapManager.PREFTW + i;
    }

    static Transform Platforms(string name, Transform parent, int layer)
    {
        // Each platform is named after its level, so Find can reach it as Levels/NAME or
        // LevelsChaos/NAME.
        Transform levels = Go(name, parent).transform;
        foreach (string level in LevelNames())
        {
            Vector2 at = PlatformPosition(level);
            GameObject p = Go(level, levels, at.x, at.y);
            p.layer = layer;
            LevelInfo info = p.Add<LevelInfo>();
            // The camera target keeps the platform's x at y = 0 and z = -10, the same depth
            // Build.Camera gives the cameras.
            info.posCam = new Vector3(at.x, 0, -10);
            info.time = 40;
            info.scores = new int[0];
            p.Add<BoxCollider>();
            LevelPlatform platform = p.Add<LevelPlatform>();
            platform.ren = p.Mesh();
            platform.hex = Go("Hex", p.transform).Mesh();
            p.Tween("Level Scale");
        }
        return levels;
    }

    static void Map()
    {
        Singletons();
        MapManager map = Go("Manager", tag: "Manager").Add<MapManager>();
        GameObject world = Go("World");
        // The normal platforms are on layer 0, the chaos copies on layer 11 and 50 units lower.
        map.levels = Platforms("Levels", world.transform, 0);
        map.chaosWorld = Go("ChaosWorld", y: ChaosY);
        map.levelsChaos = Platforms("LevelsChaos", map.chaosWorld.transform, 11);
        CSHighlighterController chaosGlow = map.levelsChaos.gameObject.Add<CSHighlighterController>();
        GameObject player = Go("Player");
        map.player = player.transform;
        MapBall ball = player.Add<MapBall>();
        ball.materials = new[] { new Material("Ball"), new Material("BallChaos") };
        ball.mr = player.Mesh(ball.materials[0]);
        ball.particles = new[] { Go("Particles", player.transform), Go("ParticlesChaos", player.transform, active: false) };
        ball.highlighter = player.Add<CSHighlighterController>();
        player.Tween("Fall");
        // Placed 4 units past level 96's x, and 2 units up.
        map.metatronAnim = Go("Metatron", world.transform, LevelX(96) + 4, 2).Anim();
        map.FlechaInicio = Go("StartArrow", world.transform, 0, 1.5f);
        Transform cameras = Go("Cameras").transform;
        map.cameraNormal = Camera("Camera", cameras);
        map.cam = map.cameraNormal.transform;
        map.cam.gameObject.Add<Rigidbody>().drag = 5;
        Go("Background", cameras).Add<CameraFollower>().t = map.cam;
        // Only the normal camera keeps the MainCamera tag.
        map.cameraChaos = Camera("CameraChaos", Go("CamerasChaos", y: ChaosY).transform, tag: "Untagged");
        map.camChaos = map.cameraChaos.transform;
        map.camChaos.gameObject.Add<Rigidbody>().drag = 5;
        GameObject particles = Go("Particles");
        ParticleSystem ps = particles.Add<ParticleSystem>();
        ps.Emit(5);
        particles.Add<ParticleColorPicker>().ps = ps;
        GameObject water = Go("Water");
        water.Mesh();
        water.Add<SpriteAnimator>().sprites = new[] { new Texture("water1"), new Texture("water2") };

        Canvas canvas = Canvas();
        map.canvas = canvas.gameObject;
        Transform ui = canvas.transform;
        Image gradient = Img(ui, "Gradient");
        Image ground = Img(ui, "Ground");
        ground.gameObject.Add<BCPicker>().i = ground;
        GameObject starsObject = Go("Stars", ui);
        starsObject.Anim();
        map.stars = starsObject.Add<StarsManager>();
        map.stars.textoEstrellas = Txt(starsObject.transform, "Count");
        Animator hud = Go("HUD", ui).Anim();
        map.livesManager = Lives(ui, hud, map._BuyLives);
        // Like the level's HUD, this lambda reads map.shop only when clicked, after the next line
        // has assigned it.
        map.diamondsManager = Diamonds(ui, () => map.shop.Show(true));
        map.shop = Shop<ShopManager>(ui, "Shop", map.diamondsManager, map.livesManager, true, null, null);
        // Close is added here because the method needs the shop object, which does not exist when
        // Shop is called.
        map.shop.button.onClick.AddListener(map.shop.Close);
        map.help = Hints<Ayuda>(ui, "Hints", map.shop, null);
        map.help.mapa = true;
        map.chaosButton = Btn(ui, "ChaosButton", map._SwitchChaos);
        Button premium = Btn(ui, "Premium", map._PurchasePremium);
        WorldManager worlds = Go("WorldSwitch").Add<WorldManager>();
        worlds.anim = worlds.gameObject.Anim();
        worlds.button = map.chaosButton.gameObject;
        worlds.mapManager = map;
        worlds.player = player.transform;
        map.worldManager = worlds;
        Settings settings = Settings(ui);
        Translate labels = settings.gameObject.Add<Translate>();
        // Each key gives its button's name with the first letter uppercased, so "help" becomes
        // "Help". textos, claves and actions line up by index, four of each.
        labels.claves = new[] { "help", "credits", "restore", "title" };
        labels.textos = new Text[4];
        UnityAction[] actions = { map._Help, map._Credits, map._RestorePurchases, map._BackToTitle };
        for (int i = 0; i < 4; i++)
            labels.textos[i] = Txt(Btn(settings.transform, labels.claves[i].Substring(0, 1).ToUpper() + labels.claves[i].Substring(1), actions[i]).transform, "Text");

        ColorManager colors = Go("Colors").Add<ColorManager>();
        colors.cam = map.cameraNormal;
        colors.camChaos = map.cameraChaos;
        colors.lightbeamMat = new Material("Lightbeam");
        colors.blockMat = new Material("Block");
        colors.gradientImages = new[] { gradient };
        colors.textImages = new[] { map.livesManager.vidaImage, map.diamondsManager.vidaImage };
        colors.texts = new[] { map.stars.textoEstrellas, map.livesManager.vidas, map.diamondsManager.vidas };
        colors.buttons = new[] { map.chaosButton, premium };
        // The colour manager gets the chaos platforms' highlighter and the ball's, both built
        // above.
        colors.hs = new[] { chaosGlow, ball.highlighter };

        PopUpLevel level = PopUp<PopUpLevel>(ui, "PopUpLevel", "Play", map._PlayLevel);
        level.play = level.button.GetComponent<Image>();
        level.timeText = Txt(level.transform, "Time");
        level.stars = StarRow(level.transform);
        // These extra buttons start hidden; the pop-up's script decides which ones to show.
        level.get20 = Btn(level.transform, "Get20Lives", map._BuyLives, false).gameObject;
        level.getDiamond = Btn(level.transform, "GetDiamond", map._WatchVideo, false).gameObject;
        level.skiplevel = Btn(level.transform, "SkipLevel", map.SkipLevel, false).gameObject;
        level.awesome = Go("Awesome", level.transform, active: false);
        level.get3stars = Btn(level.transform, "Get3Stars", map.GetStars, false).gameObject;
        Btn(level.transform, "Close", () => level.Show(false));
        map.popupLevel = level;

        PopUpLastLevel last = PopUp<PopUpLastLevel>(ui, "PopUpLastLevel", "Play", map._PlayLevel);
        last.play = last.button.GetComponent<Image>();
        last.starsText = Txt(last.transform, "Stars");
        last.sprites = Sprites("last_level_", 2);
        Btn(last.transform, "Close", () => last.Show(false));
        map.popupLastLevel = last;

        PopUpFacebook social = PopUp<PopUpFacebook>(ui, "PopUpFacebook", "Share", null);
        social.button.onClick.AddListener(social._ButtonPushed);
        social.sprites = Sprites("social_", 3);
        social.image = Img(social.transform, "Image");
        social.leveltext = Txt(social.transform, "Text");
        social.firstSocial = Go("FirstSocial", social.transform);
        Btn(social.transform, "Close", social.ShowOrHide);
        map.popupFacebook = social;

        GameObject helpPages = Go("PopUpHelp", ui, active: false);
        // The help object is made inactive first and then filled with 11 pages.
        map.popupHelp = Pages(helpPages.Add<PopUpHelp>(), 11);
        Btn(helpPages.transform, "Close", map.popupHelp.ShowOrHide);

        PopUpCredits credits = PopUp<PopUpCredits>(ui, "PopUpCredits", "Studio", null);
        credits.button.onClick.AddListener(credits.ShowCredits);
        Btn(credits.transform, "Close", credits.ShowOrHide);
        map.popupCredits = credits;

        PurchaseHelpMap hints = PopUp<PurchaseHelpMap>(ui, "PurchaseHelp", "Buy", map._BuyHelp);
        hints.bPrecio1 = hints.button;
        hints.bPrecio2 = Btn(hints.transform, "Shop", () => map.shop.Show(true));
        hints.buttonOk = Btn(hints.transform, "Ok", hints.QuitPurchases);
        hints.currentHelps = Txt(hints.transform, "Hints");
        hints.simbolo = Img(hints.transform, "Symbol");
        hints.ayudas = Txt(hints.transform, "Label");
        Btn(ui, "HintsInfo", () => hints.Show(true));
        map.fade = Fade(ui);
    }

    // ---- parts that the map and the levels share

    static Star[] StarRow(Transform parent)
    {
        // Always three stars. Each has two sprites and a disabled animator.
        Star[] stars = new Star[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Go("Star" + (i + 1), parent).Add<Star>();
            stars[i].im = stars[i].gameObject.Add<Image>();
            stars[i].sprites = Sprites("star_", 2);
            stars[i].anim = stars[i].gameObject.Anim(false);
        }
        return stars;
    }

    static T Pages<T>(T pages, int count) where T : PopUpHelp
    {
        // The page count sets both the number of sprites and the counter text, so 11 pages show
        // 1/11. The Spanish set always has two sprites.
        pages.sprites = Sprites("help_", count);
        pages.spriteSpanish = Sprites("help_es_", 2);
        pages.helpImage = Img(pages.transform, "Page");
        pages.helpImage.sprite = pages.sprites[0];
        pages.numberText = Txt(pages.transform, "Number", "1/" + count);
        pages.next = Btn(pages.transform, "Next", pages.Next).gameObject;
        // Previous starts hidden, because the pop-up opens on the first page.
        pages.previous = Btn(pages.transform, "Previous", pages.Previous, false).gameObject;
        return pages;
    }

    static LivesManager Lives(Transform ui, Animator hud, UnityAction onClick)
    {
        Button b = Btn(ui, "Lives", onClick);
        // The button's own animator starts disabled; the HUD animator passed in is the one the
        // lives script gets.
        b.gameObject.Anim(false);
        LivesManager lives = b.gameObject.Add<LivesManager>();
        lives.vidas = Txt(b.transform, "Count");
        lives.vidaImage = Img(b.transform, "Icon");
        lives.anim = hud;
        return lives;
    }

    static DiamondsManager Diamonds(Transform ui, UnityAction onClick)
    {
        Button b = Btn(ui, "Diamonds", onClick);
        b.gameObject.Anim(false);
        DiamondsManager diamonds = b.gameObject.Add<DiamondsManager>();
        diamonds.vidas = Txt(b.transform, "Count");
        diamonds.moreThanOne = Txt(b.transform, "More");
        diamonds.vidaImage = Img(b.transform, "Icon");
        return diamonds;
    }

    /// <summary>The hint button; a press uses a hint, unless the caller gives another action.</summary>
    static T Hints<T>(Transform ui, string name, ShopManager shop, UnityAction onClick) where T : Ayuda, new()
    {
        Button b = Btn(ui, name, onClick);
        T hints = b.gameObject.Add<T>();
        // Activar is only wired when no other action is given.
        if (onClick == null)
            b.onClick.AddListener(hints.Activar);
        hints.anim = b.gameObject.Anim(false);
        hints.shop = shop;
        hints.ayudas = Txt(b.transform, "Count");
        hints.imageAyudas = Img(b.transform, "Icon");
        return hints;
    }

    static T Shop<T>(Transform ui, string name, DiamondsManager diamonds, LivesManager lives, bool mapa, UnityAction close, UnityAction getHint) where T : ShopManager, new()
    {
        T shop = PopUp<T>(ui, name, "Close", close);
        shop.mapa = mapa;
        shop.diamonds = diamonds;
        shop.lives = lives;
        shop.lifes = Btn(shop.transform, "Get20Lives", shop._Get20Lives).gameObject;
        // A null getHint falls back to the shop's own _Get1Help; a null close leaves the Close
        // button with no listener, for the caller to hook up.
        shop.help = Btn(shop.transform, "Get1Hint", getHint ?? shop._Get1Help).gameObject;
        shop.video = Btn(shop.transform, "Video", shop._Get1Diamond).gameObject;
        shop.di10 = Btn(shop.transform, "Diamonds10", shop._Get10Diamonds).gameObject;
        shop.di25 = Btn(shop.transform, "Diamonds25", shop._Get25Diamonds).gameObject;
        shop.di50 = Btn(shop.transform, "Diamonds50", shop._Get50Diamonds).gameObject;
        shop.cont = Go("Content", shop.transform);
        return shop;
    }
}
