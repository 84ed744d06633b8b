/*
 * Checks the rules the jobs rest on: star scoring, what winning or skipping stores, block kinds,
 * hint limits, game-over waits, rewards for time away, which shop and popup buttons show, and
 * level colours. Player builds the seed for a player past the tutorials at a chosen level, and
 * extra pairs are added through With. Score runs commands through a Session and pulls the star
 * digit out of the logged LevelCompleted line, so several wins in one session can be scored in
 * turn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    static object[] Player(int level, params object[] more)
    {
        // Level is stored as an int and currentLevel as its string; the other keys match the
        // Level12 seed in JobTests.
        return With(new object[] { "StartText", 1, "Level", level, "currentLevel", level.ToString(), "Lives", 20, "UsadoAyudas", 1, "GastadoVidas", 1 }, more);
    }

    static string Score(Session s, params string[] commands)
    {
        // Only the first levelscore= in the returned text is read, so each call must hold at most
        // one win.
        string said = s.Do(commands);
        int at = said.IndexOf("levelscore=", StringComparison.Ordinal);
        // 11 is the length of levelscore=, and one character covers scores 1 to 3; for example
        // levelname=3 levelscore=2 gives 2, and text with no match gives no win.
        return at < 0 ? "no win" : said.Substring(at + 11, 1);
    }

    [Fact]
    public void StarsComeFromShotsAndTime()
    {
        using Session s = new Session("3", Player(3));
        // A fast first shot scores 3; waiting 11 s or missing once scores 2; four misses or
        // waiting 21 s score 1. Retry follows each win, and the stored best stays 3.
        Assert.Equal("3", Score(s, "drag 540 360 540 600", "hit Blocks/Block"));
        Assert.Equal("2", Score(s, "press Canvas/PopUpWin/Retry", "wait 0.2", "wait 11", "drag 540 360 540 600", "hit Blocks/Block"));
        Assert.Equal("2", Score(s, "press Canvas/PopUpWin/Retry", "wait 0.2", "drag 540 360 540 600", "hit Field/Top", "drag 540 360 540 600", "hit Blocks/Block"));
        Assert.Equal("1", Score(s, "press Canvas/PopUpWin/Retry", "wait 0.2", "drag 540 360 540 600", "hit Field/Top", "drag 540 360 540 600", "hit Field/Top",
            "drag 540 360 540 600", "hit Field/Top", "drag 540 360 540 600", "hit Field/Top", "drag 540 360 540 600", "hit Blocks/Block"));
        Assert.Equal("1", Score(s, "press Canvas/PopUpWin/Retry", "wait 0.2", "wait 21", "drag 540 360 540 600", "hit Blocks/Block"));
        Assert.Equal(3, Int("ScoreLevel3"));
    }

    [Fact]
    public void AFastWinUnlocksItsAchievement()
    {
        using Session s = new Session("3", Player(3));
        // A win after 11 s unlocks nothing; an immediate win unlocks exactly FASTWIN, compared as
        // a one-item sequence.
        s.Do("wait 11", "drag 540 360 540 600", "hit Blocks/Block");
        Assert.Empty(Social.Unlocked);
        s.Do("press Canvas/PopUpWin/Retry", "wait 0.2", "drag 540 360 540 600", "hit Blocks/Block");
        Assert.Equal(new[] { AchievementsManager.FASTWIN }, Social.Unlocked);
    }

    [Fact]
    public void WinningSavesTheNextLevelOfEachKind()
    {
        // Win sequence for levels with one Block and one DoubleBlock.
        string[] win = { "drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock", "hit Blocks/DoubleBlock" };
        // Winning the first star level stores STARLevel 2 and points currentLevel at the second.
        using (Session s = new Session("6_star_1", Player(70, "star", 1)))
        {
            s.Do(win);
            Assert.Equal(2, Int("STARLevel"));
            Assert.Equal("6_star_2", PlayerPrefs.GetString("currentLevel"));
        }
        // Winning the last tw level returns currentLevel to the stored Level 70 without changing
        // Level.
        using (Session s = new Session("61_tw_5", Player(70, "tw", 1)))
        {
            s.Do(win);
            Assert.Equal("70", PlayerPrefs.GetString("currentLevel"));
            Assert.Equal(70, Int("Level"));
        }
        // Replaying level 20 while Level is 50 moves currentLevel to 21 but leaves Level at 50.
        using (Session s = new Session("20", Player(50)))
        {
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/OneSideBlock");
            Assert.Equal(50, Int("Level"));
            Assert.Equal("21", PlayerPrefs.GetString("currentLevel"));
        }
        // Winning level 50 opens Pieces on the second piece and stores MapDiamondFree as 1.
        using (Session s = new Session("50", Player(50)))
        {
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "press Canvas/PopUpWin/Map", "wait 0.2");
            Assert.Equal("Pieces", s.Scene);
            Assert.Equal(1, PieceManager.currentPiece);
            Assert.True(Active("Pieces/Piece2"));
            Assert.Equal(1, Int("MapDiamondFree"));
        }
    }

    [Fact]
    public void SkippingTheLastStarOrTwLevelInChaosKeepsTheNormalWorld()
    {
        // The normal-world currentLevel is seeded as 40 so the skip can be shown not to touch it.
        object[] chaos = Player(97, "ChaosActivated", 1, "ChaosCinematic", 1, "Level_Chaos", 70, "star", 1, "tw", 1, "currentDiamonds", 9,
            "currentLevel", "40", "STARLevel_Chaos", 2, "TWLevel_Chaos", 5);
        foreach (string last in new[] { "6_star_2", "61_tw_5" })
            using (Session s = new Session("Map", With(chaos, "currentLevel_Chaos", last)))
            {
                // From the last level of either branch in chaos, a skip sets currentLevel_Chaos to
                // Level_Chaos, 70, and leaves currentLevel at 40.
                s.Do("tap 540 1260", "press Canvas/PopUpLevel/SkipLevel");
                Assert.Equal("70", PlayerPrefs.GetString("currentLevel_Chaos"));
                Assert.Equal("40", PlayerPrefs.GetString("currentLevel"));
            }
    }

    [Fact]
    public void TheLastLevelIsPlayableOnlyWithEveryStar()
    {
        object[] stars = Player(97, "ChaosActivated", 1, "ChaosCinematic", 1, "Level_Chaos", 96, "currentLevel_Chaos", "96");
        // Each world gets 95 numbered levels, 5 on each bonus branch and 2 star levels, all at 3
        // stars: 107 levels, 321 stars per world, 642 for both.
        foreach (string world in new[] { "", "_Chaos" })
        {
            for (int i = 1; i <= 95; i++)
                stars = With(stars, "ScoreLevel" + i + world, 3);
            for (int i = 1; i <= 5; i++)
                stars = With(stars, "ScoreLevel11_fb_" + i + world, 3, "ScoreLevel61_tw_" + i + world, 3);
            stars = With(stars, "ScoreLevel6_star_1" + world, 3, "ScoreLevel6_star_2" + world, 3);
        }
        using (Session s = new Session("Map", stars))
        {
            s.Do("tap 540 960");
            Assert.Equal("642/642", Text("Canvas/PopUpLastLevel/Stars"));
            s.Do("press Canvas/PopUpLastLevel/Play", "wait 0.2");
            Assert.Equal("96", s.Scene);
        }
        // One level at 2 stars leaves the total one short, so Play is disabled.
        using (Session s = new Session("Map", With(stars, "ScoreLevel1", 2)))
        {
            s.Do("tap 540 960");
            Assert.False(Interactable("Canvas/PopUpLastLevel/Play"));
        }
    }

    [Fact]
    public void LivesAreCappedAtTwenty()
    {
        using Session s = new Session("Map", Player(12, "Lives", 5, "currentDiamonds", 2));
        // Five lives are refilled to 20 for one diamond; a second press with full lives charges
        // nothing.
        s.Do("press Canvas/Lives", "wait 1.3");
        Assert.Equal(20, Int("Lives"));
        Assert.Equal(1, PurchaseManager.Diamonds);
        s.Do("press Canvas/Lives", "wait 1.3");
        Assert.Equal(1, PurchaseManager.Diamonds);
    }

    [Fact]
    public void APurchaseMadeToSucceedGrantsDiamondsOrPremium()
    {
        using Session s = new Session("Map", Player(12, "Lives", 5));
        // The purchase callback is called directly with a successful result: DIAMONDS_TEN adds 10
        // diamonds and PREMIUM sets IsPremium.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction(new UM_PurchaseResult(new UM_InAppProduct(PurchaseManager.DIAMONDS_TEN), true));
        Assert.Equal(10, PurchaseManager.Diamonds);
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction(new UM_PurchaseResult(new UM_InAppProduct(PurchaseManager.PREMIUM), true));
        Assert.True(PurchaseManager.IsPremium);
        // With premium, Restore sets lives to 20 and hides the lives count.
        s.Do("press Canvas/Settings/Restore");
        Assert.Equal(20, Int("Lives"));
        Assert.False(Active("Canvas/Lives/Count"));
    }

    [Fact]
    public void OneSocialRewardAcrossFacebookAndTwitter()
    {
        using Session s = new Session("12", Player(12));
        // The twitter post grants the single diamond; the later facebook post still logs and
        // stores fb but grants no second diamond.
        s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock", "hit Blocks/DoubleBlock", "press Canvas/PopUpWin/Social/Twitter", "wait 1.6");
        Assert.Equal(1, PurchaseManager.Diamonds);
        Assert.Contains("facebook: posted", s.Do("press Canvas/PopUpWin/Social/Facebook"));
        Assert.Equal(1, Int("fb"));
        Assert.Equal(1, PurchaseManager.Diamonds);
    }

    [Fact]
    public void DoubleOneSideAndThroughBlocks()
    {
        using (Session s = new Session("5", Player(5)))
        {
            // The first DoubleBlock hit sets desaparecer without a win; the second hit wins.
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock");
            Assert.True(Get<Animator>("Blocks/DoubleBlock").GetBool("desaparecer"));
            Assert.False(Active("Canvas/PopUpWin"));
            s.Do("hit Blocks/DoubleBlock");
            Assert.True(Active("Canvas/PopUpWin"));
        }
        using (Session s = new Session("6", Player(6)))
        {
            // The one-side block keeps a solid, non-trigger collider; hitting it again does not
            // win, but hitting Block does.
            s.Do("drag 540 360 540 600", "hit Blocks/OneSideBlock");
            Assert.False(Get<PolygonCollider2D>("Blocks/OneSideBlock").isTrigger);
            s.Do("hit Blocks/OneSideBlock");
            Assert.False(Active("Canvas/PopUpWin"));
            s.Do("hit Blocks/Block");
            Assert.True(Active("Canvas/PopUpWin"));
        }
        using (Session s = new Session("7", Player(7)))
        {
            // The first hit disables the through block's collider, so the Session reports no
            // enabled collider for a second hit.
            s.Do("drag 540 360 540 600", "hit Blocks/ThroughBlock");
            Assert.False(Get<Collider2D>("Blocks/ThroughBlock").enabled);
            Assert.Contains("no enabled collider", s.Do("hit Blocks/ThroughBlock"));
            s.Do("hit Blocks/Block");
            Assert.True(Active("Canvas/PopUpWin"));
        }
    }

    [Fact]
    public void UnbreakableAndPerfectBlocks()
    {
        using (Session s = new Session("8", Player(8)))
        {
            // Two hits leave the unbreakable block standing with no win; Block alone finishes the
            // level.
            s.Do("drag 540 360 540 600", "hit Blocks/UnbreakableBlock", "hit Blocks/UnbreakableBlock");
            Assert.False(Active("Canvas/PopUpWin"));
            s.Do("hit Blocks/Block");
            Assert.True(Active("Canvas/PopUpWin"));
        }
        using (Session s = new Session("9", Player(9)))
        {
            // The perfect block sends the ball straight away from its centre, within 1 degree, at
            // speed 14.
            s.Do("drag 540 360 540 600", "hit PerfectBlock");
            Ball ball = UnityEngine.Object.FindObjectOfType<Ball>();
            Vector2 away = (Vector2)(ball.transform.position - Find("PerfectBlock").transform.position);
            Assert.Equal(14, ball.rigidBody.velocity.magnitude, 3);
            Assert.True(Vector2.Angle(away, ball.rigidBody.velocity) < 1);
            s.Do("hit Blocks/Block");
            Assert.True(Active("Canvas/PopUpWin"));
        }
    }

    [Fact]
    public void ChangingAndMovingBlocks()
    {
        using (Session s = new Session("10", Player(10)))
        {
            // The changing block shows Square at first, Double after 2.1 s and Unbreakable after
            // 6.1 s more; two hits on that face give no win and turn its particles off.
            Assert.True(Active("Blocks/ChangingBlock/Square"));
            s.Do("wait 2.1");
            Assert.False(Active("Blocks/ChangingBlock/Square"));
            Assert.True(Active("Blocks/ChangingBlock/Double"));
            s.Do("wait 6.1", "drag 540 360 540 600", "hit Blocks/ChangingBlock/Unbreakable", "hit Blocks/ChangingBlock/Unbreakable");
            Assert.False(Active("Canvas/PopUpWin"));
            Assert.False(Active("Blocks/ChangingBlock/Particles"));
            s.Do("hit Blocks/Block");
            Assert.True(Active("Canvas/PopUpWin"));
        }
        using (Session s = new Session("11", Player(11)))
        {
            // A block inside a moving group follows the same layer rule as in JobTests: 0 after a
            // hit, 8 once the ball reaches Field/Top.
            s.Do("drag 540 360 540 600", "hit Blocks/Moving/Block");
            Assert.Equal(0, Find("Blocks/Moving/Block").layer);
            s.Do("hit Field/Top");
            Assert.Equal(8, Find("Blocks/Moving/Block").layer);
        }
    }

    [Fact]
    public void AimSnapsToTheHintPointAndArrow()
    {
        using Session s = new Session("12", Player(12, "ayuda_12", 2));
        // With ayuda_12 at 2 both hints are in use, so the shot starts at Help/Point and aims at
        // (sin 20°, cos 20°), about (0.342, 0.940), 20 degrees right of straight up.
        s.Do("drag 560 380 615 545");
        Ball ball = UnityEngine.Object.FindObjectOfType<Ball>();
        Assert.Equal(Find("Blocks/Help/Point").transform.position, ball.StartPos);
        Vector2 aim = (ball.EndPos - ball.StartPos).normalized;
        Assert.Equal((float)Math.Sin(20 * Math.PI / 180), aim.x, 3);
        Assert.Equal((float)Math.Cos(20 * Math.PI / 180), aim.y, 3);
    }

    [Fact]
    public void AtMostTwoHintsALevelAndTheShopWhenNoneAreLeft()
    {
        using (Session s = new Session("12", Player(12, "currentHelps", 3)))
        {
            // Three hints held, but only two are used per level: one is left and ayuda_12 stays 2.
            s.Do("press Canvas/Hints", "press Canvas/Hints", "press Canvas/Hints");
            Assert.Equal(1, PurchaseManager.Hints);
            Assert.Equal(2, Int("ayuda_12"));
        }
        using (Session s = new Session("12", Player(12)))
        {
            // With no hints, the button opens the shop over the pause popup, stops play and shows
            // no point.
            s.Do("press Canvas/Hints");
            Assert.True(Active("Canvas/Shop"));
            Assert.True(Active("Canvas/PopUpPause"));
            Assert.False(LevelManager.instance.ballManager.playing);
            Assert.False(Active("Blocks/Help/Point"));
        }
    }

    [Fact]
    public void TheGameOverWaitGrowsAndItsEndGivesLivesBack()
    {
        using (Session s = new Session("12", Player(12, "Lives", 1, "gameOverTimes", 1)))
        {
            s.Do("drag 540 360 540 600", "hit Field/Top");
            // With gameOverTimes already 1 the countdown is about 60 s, against about 30 s in the
            // first game over, and the count becomes 2.
            Assert.Matches("0(0:59|1:00)", Text("Canvas/PopUpLose/Main/Retry/Text"));
            Assert.Equal(2, Int("gameOverTimes"));
        }
        // With gameOverTimes 2, a Death_Date 61 s old has run out: lives refill to 20 and
        // Death_Date is stored as empty; 30 s old keeps 0 lives.
        using (Session s = new Session("12", Player(12, "Lives", 0, "gameOverTimes", 2, "Death_Date", DateTime.Now.AddSeconds(-61).ToString())))
        {
            s.Do("wait 0.1");
            Assert.Equal(20, Int("Lives"));
            Assert.Equal("", PlayerPrefs.GetString("Death_Date"));
        }
        using (Session s = new Session("Map", Player(12, "Lives", 0, "gameOverTimes", 2, "Death_Date", DateTime.Now.AddSeconds(-30).ToString())))
        {
            s.Do("wait 0.1");
            Assert.Equal(0, Int("Lives"));
            Assert.NotEqual("", PlayerPrefs.GetString("Death_Date"));
        }
    }

    [Fact]
    public void RewardsForOneThreeAndFiveDaysAway()
    {
        // One day and a minute away refills lives only; three days give a hint but no diamonds; 23
        // hours give nothing. Five days, in JobTests, add diamonds.
        using (Session s = new Session("Title", "Level", 20, "Lives", 3, "Exit_Date", DateTime.Now.AddDays(-1).AddMinutes(-1).ToString()))
        {
            s.Do("focus on");
            Assert.Equal(20, Int("Lives"));
            Assert.Equal(0, PurchaseManager.Diamonds);
            Assert.False(PlayerPrefs.HasKey("ayuda_20"));
        }
        using (Session s = new Session("Title", "Level", 20, "ayuda_20", 2, "Exit_Date", DateTime.Now.AddDays(-3).AddMinutes(-1).ToString()))
        {
            s.Do("focus on");
            Assert.Equal(1, PurchaseManager.Hints);
            Assert.Equal(0, PurchaseManager.Diamonds);
        }
        using (Session s = new Session("Title", "Level", 20, "Lives", 3, "Exit_Date", DateTime.Now.AddHours(-23).ToString()))
        {
            s.Do("focus on");
            Assert.Equal(3, Int("Lives"));
        }
    }

    [Fact]
    public void ShopButtonsFollowLivesDiamondsAndProgress()
    {
        using (Session s = new Session("12", Player(12, "currentDiamonds", 0)))
        {
            // With no diamonds, Get1Hint and Get20Lives are disabled but Video stays on.
            s.Do("press Canvas/Diamonds");
            Assert.False(Interactable("Canvas/Shop/Get1Hint"));
            Assert.False(Interactable("Canvas/Shop/Get20Lives"));
            Assert.True(Interactable("Canvas/Shop/Video"));
        }
        using (Session s = new Session("12", Player(12, "currentDiamonds", 3, "UsadoAyudas", 0)))
        {
            // With UsadoAyudas 0, both paid buttons stay disabled even with 3 diamonds.
            s.Do("press Canvas/Diamonds");
            Assert.False(Interactable("Canvas/Shop/Get1Hint"));
            Assert.False(Interactable("Canvas/Shop/Get20Lives"));
        }
        using (Session s = new Session("12", "Level", 12, "currentLevel", "12", "Lives", 20, "currentDiamonds", 3))
        {
            // Without the tutorial keys, with full lives and 3 diamonds, Video and Diamonds10 are
            // disabled.
            s.Do("press Canvas/Diamonds");
            Assert.False(Interactable("Canvas/Shop/Video"));
            Assert.False(Interactable("Canvas/Shop/Diamonds10"));
        }
    }

    [Fact]
    public void LevelPopUpButtonsFollowStarsAndProgress()
    {
        using (Session s = new Session("Map", Player(12, "ScoreLevel10", 3, "ScoreLevel11", 0)))
        {
            // At Level 12, skip shows on level 12 and on level 11, whose score is 0; level 10 at 3
            // stars, two platforms left, shows Awesome instead of Get3Stars.
            s.Do("tap 540 960");
            Assert.True(Active("Canvas/PopUpLevel/SkipLevel"));
            s.Do("press Canvas/PopUpLevel/Close", "tap 266 960");
            Assert.True(Active("Canvas/PopUpLevel/SkipLevel"));
            s.Do("press Canvas/PopUpLevel/Close", "tap 0 960");
            Assert.True(Active("Canvas/PopUpLevel/Awesome"));
            Assert.False(Active("Canvas/PopUpLevel/Get3Stars"));
        }
        // Seeded without the tutorial keys at Level 3, skip is hidden, and level 2 at 1 star shows
        // no Get3Stars.
        using (Session s = new Session("Map", "Level", 3, "currentLevel", "3", "ScoreLevel2", 1))
        {
            s.Do("tap 540 960");
            Assert.False(Active("Canvas/PopUpLevel/SkipLevel"));
            s.Do("press Canvas/PopUpLevel/Close", "tap 266 960");
            Assert.False(Active("Canvas/PopUpLevel/Get3Stars"));
        }
    }

    [Fact]
    public void TheLosePopUpOffersSkipOnlyOnTheCurrentLevel()
    {
        using (Session s = new Session("12", Player(20, "Lives", 1, "currentDiamonds", 0)))
        {
            // Playing level 12 while Level is 20 offers no skip; with 0 diamonds, lives and video
            // are offered.
            s.Do("drag 540 360 540 600", "hit Field/Top");
            Assert.False(Active("Canvas/PopUpLose/Main/SkipLevel"));
            Assert.True(Active("Canvas/PopUpLose/Main/Get20Lives"));
            Assert.True(Active("Canvas/PopUpLose/Main/Video"));
        }
        using (Session s = new Session("12", Player(12, "Lives", 1, "currentDiamonds", 2)))
        {
            // On the current level with 2 diamonds, skip shows and video is hidden; skipping
            // stores 1 star and Level 13.
            s.Do("drag 540 360 540 600", "hit Field/Top");
            Assert.True(Active("Canvas/PopUpLose/Main/SkipLevel"));
            Assert.False(Active("Canvas/PopUpLose/Main/Video"));
            s.Do("press Canvas/PopUpLose/Main/SkipLevel", "wait 1.6");
            Assert.Equal(13, Int("Level"));
            Assert.Equal(1, Int("ScoreLevel12"));
        }
    }

    [Fact]
    public void ColoursFollowTheLevelNumberAndTheMapCamera()
    {
        // Background bands: 1 and 30 share a colour, 31 starts a new one up to 50, and 51 matches
        // 61_tw_1; text colour changes between 65 and 66, gradient between 75 and 76.
        Assert.Equal(ColorManager.LevelBackgroundColor("1"), ColorManager.LevelBackgroundColor("30"));
        Assert.NotEqual(ColorManager.LevelBackgroundColor("30"), ColorManager.LevelBackgroundColor("31"));
        Assert.Equal(ColorManager.LevelBackgroundColor("31"), ColorManager.LevelBackgroundColor("50"));
        Assert.Equal(ColorManager.LevelBackgroundColor("51"), ColorManager.LevelBackgroundColor("61_tw_1"));
        Assert.NotEqual(ColorManager.LevelTextColor("65"), ColorManager.LevelTextColor("66"));
        Assert.NotEqual(ColorManager.LevelGradientColor("75"), ColorManager.LevelGradientColor("76"));
        using Session s = new Session("Map", Player(90, "currentLevel", "20"));
        // The map gradient follows camera x: moved to 65 and to 90, with 0.1 s for each update,
        // the colour at 65 is the midpoint of the start and 90 colours.
        Color start = Get<Image>("Canvas/Gradient").color;
        Find("Cameras/Camera").transform.localPosition = new Vector3(65, 0, -10);
        s.Do("wait 0.1");
        Color middle = Get<Image>("Canvas/Gradient").color;
        Find("Cameras/Camera").transform.localPosition = new Vector3(90, 0, -10);
        s.Do("wait 0.1");
        Color second = Get<Image>("Canvas/Gradient").color;
        Assert.NotEqual(start, second);
        Assert.Equal(Color.Lerp(start, second, 0.5f), middle);
        // With the camera at x 90, the main camera background is level 40's colour.
        Assert.Equal(ColorManager.LevelBackgroundColor("40"), Camera.main.backgroundColor);
    }
}
