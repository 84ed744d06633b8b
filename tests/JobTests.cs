/*
 * Drives the game through Session, which opens a scene with seeded stored values, runs text
 * commands (press, tap, drag, hit, event, key, focus, wait) and returns the text logged meanwhile.
 * Asserts then read stored prefs through Int and PlayerPrefs, UI state through Text, Active,
 * Interactable, Get and Find, the loaded scene, and static managers such as PurchaseManager. Many
 * tests open several sessions in a row, each seeded by its own constructor pairs. Timed steps rely
 * on wait commands, so a check after an animation or delay only holds once enough seconds have
 * passed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>One short test for each job in jobs.md, run as the host runs the game.</summary>
public class JobTests
{
    // A player at level 12 with the hint tutorial behind them.
    static readonly object[] Level12 = { "StartText", 1, "Level", 12, "currentLevel", "12", "Lives", 20, "UsadoAyudas", 1, "GastadoVidas", 1 };

    [Fact]
    public void Job01_TitleShowsProgressAndPlayGoesToStartTextFirstThenMap()
    {
        // With no StartText key stored, Play opens the StartText story first; the 0.2 s wait gives
        // the scene change time before Scene is read.
        using (Session s = new Session("Title", "Level", 42))
        {
            Assert.Contains("sound: init", s.Output);
            // At level 42 Visual2 shows and Visual1 does not; the third session expects Visual6 at
            // level 97.
            Assert.True(Active("Visuals/Visual2"));
            Assert.False(Active("Visuals/Visual1"));
            // The title ball is expected to take index 1 of the array returned by
            // ColorManager.TitleBallColor.
            Assert.Equal(ColorManager.TitleBallColor()[1], Get<TitleManager>("Title").ballMat.GetColor("_Color"));
            s.Do("press Canvas/Play", "wait 0.2");
            Assert.Equal("StartText", s.Scene);
        }
        // Once StartText is 1 the story is skipped and Play goes straight to the map.
        using (Session s = new Session("Title", "StartText", 1))
        {
            s.Do("press Canvas/Play", "wait 0.2");
            Assert.Equal("Map", s.Scene);
        }
        using (new Session("Title", "Level", 97))
            Assert.True(Active("Visuals/Visual6"));
    }

    [Fact]
    public void Job02_ResetClearsProgressAndTheGameOverCount()
    {
        using Session s = new Session("Title", "Level", 30, "gameOverTimes", 3, "Music", 0, "ScoreLevel1", 3);
        // Reset must leave Level at 1 and Lives at 10, zero the seeded star score, delete the
        // Music key outright rather than store 0, and zero gameOverTimes on the CountDownDaemon
        // instance.
        s.Do("press Canvas/Reset");
        Assert.Equal(1, Int("Level"));
        Assert.Equal(10, Int("Lives"));
        Assert.Equal(0, Int("ScoreLevel1"));
        Assert.False(PlayerPrefs.HasKey("Music"));
        Assert.Equal(0, CountDownDaemon.instance.gameOverTimes);
    }

    [Fact]
    public void Job03_ExitAndTheBackKeySendTheAppToTheBack()
    {
        using Session s = new Session("Title");
        // The Exit button and the escape key are both expected to log the same line.
        Assert.Contains("app sent to the back", s.Do("press Canvas/Exit"));
        Assert.Contains("app sent to the back", s.Do("key escape"));
    }

    [Fact]
    public void Job04_SettingsOpenSwitchSoundAndShowAchievements()
    {
        using Session s = new Session("Title");
        Settings settings = Get<Settings>("Canvas/Settings");
        // Open toggles the animator bool open, so the same button later closes the panel.
        s.Do("press Canvas/Settings/Open");
        Assert.True(settings.animator.GetBool("open"));
        // Muting music and sound stores 0 under both keys and mutes both AudioSources of the
        // SoundManager instance; the music image switches to sprite 0.
        s.Do("press Canvas/Settings/Music", "press Canvas/Settings/Sound");
        Assert.Equal(0, Int("Music"));
        Assert.Equal(0, Int("Sound"));
        Assert.True(SoundManager.instance.musicSource.mute);
        Assert.True(SoundManager.instance.soundSource.mute);
        Assert.Same(settings.musicSprites[0], settings.musicImage.sprite);
        // With sound muted, the click of the closing press is still logged but marked muted.
        Assert.Contains("sound: click (muted)", s.Do("press Canvas/Settings/Open"));
        Assert.False(settings.animator.GetBool("open"));
        Assert.Contains("achievements:", s.Do("press Canvas/Settings/Achievements"));
    }

    [Fact]
    public void Job05_StoryScenesLeadToTheMapAndBackToTheTitle()
    {
        using (Session s = new Session("StartText"))
        {
            // StartText leads to Metatron, and Metatron reaches the map within 1.5 s, logging
            // normal_piece on the way.
            s.Do("press Canvas/Continue", "wait 0.2");
            Assert.Equal("Metatron", s.Scene);
            s.Do("press Canvas/Continue", "wait 1.5");
            Assert.Contains("sound: normal_piece", s.Output);
            Assert.Equal("Map", s.Scene);
        }
        // With Level 97 and ChaosActivated set, MiddleText goes through Map_Transition; the
        // camera's EndAnimation event ends it, and reaching the map stores ChaosCinematic and
        // MiddleText as 1.
        using (Session s = new Session("MiddleText", "Level", 97, "ChaosActivated", 1, "StartText", 1))
        {
            s.Do("press Canvas/Continue", "wait 0.2");
            Assert.Equal("Map_Transition", s.Scene);
            Assert.Contains("sound: transition", s.Output);
            s.Do("event MainCamera EndAnimation", "wait 0.2");
            Assert.Equal("Map", s.Scene);
            Assert.Equal(1, Int("ChaosCinematic"));
            Assert.Equal(1, Int("MiddleText"));
        }
        using (Session s = new Session("EndText"))
        {
            // The EndText event starts the closing sequence: after 2 s the ball is expected
            // between y -1 and 1, and 2.3 s later the title scene is back.
            s.Do("event Canvas/Text EndText", "wait 2");
            Assert.InRange(Find("Ball").transform.position.y, -1f, 1f);
            s.Do("wait 2.3");
            Assert.Equal("Title", s.Scene);
        }
    }

    [Fact]
    public void Job06_MapShowsProgress()
    {
        // The star label reads 4 from ScoreLevel5 (3) plus ScoreLevel6 (1); 321 is one world's
        // total, 107 levels (95 numbered, 5 on each bonus branch, 2 star levels) at 3 stars each,
        // as the last-level rule test builds it.
        using (Session s = new Session("Map", With(Level12, "ScoreLevel5", 3, "ScoreLevel6", 1, "fb", 1, "FBLevel", 2,
            "currentDiamonds", 4, "currentHelps", 2, "GastadoVidasDiamantes", 1, "MapDiamondFree", 1)))
        {
            // Platform colours follow the scores: level 5 with 3 stars is yellow, level 7 with no
            // score is white, and the current level 12 is green.
            Assert.Equal(Color.yellow, Get<LevelPlatform>("World/Levels/5").ren.material.color);
            Assert.Equal(Color.white, Get<LevelPlatform>("World/Levels/7").ren.material.color);
            Assert.Equal(Color.green, Get<LevelPlatform>("World/Levels/12").ren.material.color);
            // Level 13 lies past the reached Level 12, so its collider is off; on the branch,
            // FBLevel 2 enables bonus platform 2 but not 3.
            Assert.False(Get<Collider>("World/Levels/13").enabled);
            Assert.True(Get<Collider>("World/Levels/11_fb_2").enabled);
            Assert.False(Get<Collider>("World/Levels/11_fb_3").enabled);
            // The map player starts on the platform named by currentLevel, compared on x to three
            // decimals.
            Assert.Equal(Find("World/Levels/12").transform.position.x, Find("Player").transform.position.x, 3);
            Assert.Equal("4/321", Text("Canvas/Stars/Count"));
            Assert.Equal("20", Text("Canvas/Lives/Count"));
            // The hints label shows the seeded currentHelps value.
            Assert.Equal("2", Text("Canvas/Hints/Count"));
            Assert.False(Active("World/StartArrow"));
            Assert.False(Active("ChaosWorld"));
            Assert.False(Active("Canvas/ChaosButton"));
            // The diamond label is read only after 1.6 s and is expected to read 6, against the 4
            // seeded in currentDiamonds.
            s.Do("wait 1.6");
            Assert.Equal("6", Text("Canvas/Diamonds/Count"));
        }
        // Level 97 with StartText shows the chaos world and its button, fires the Metatron
        // animator's fall trigger and stores Metatron as 1.
        using (Session s = new Session("Map", "Level", 97, "currentLevel", "96", "StartText", 1))
        {
            Assert.True(Active("ChaosWorld"));
            Assert.True(Active("Canvas/ChaosButton"));
            Assert.True(Get<Animator>("World/Metatron").IsTriggered("fall"));
            Assert.Equal(1, Int("Metatron"));
        }
        // A map session with nothing stored shows the start arrow.
        using (Session s = new Session("Map"))
            Assert.True(Active("World/StartArrow"));
    }

    [Fact]
    public void Job07_ChooseALevelOnTheMap()
    {
        using Session s = new Session("Map", With(Level12, "ScoreLevel12", 2));
        // Tapping 540 960 lands on the current level's platform, so the popup opens level 12.
        s.Do("tap 540 960");
        Assert.Equal("12", Text("Canvas/PopUpLevel/Title"));
        // A stored score of 2 animates stars one and two but not three, and Get3Stars is offered
        // because the level is short of three stars.
        Assert.True(Get<Star>("Canvas/PopUpLevel/Star2").anim.enabled);
        Assert.False(Get<Star>("Canvas/PopUpLevel/Star3").anim.enabled);
        Assert.True(Active("Canvas/PopUpLevel/Get3Stars"));
        // 266 1260 lands on the bonus branch; with no fb key stored it opens the share popup
        // instead of a level.
        s.Do("press Canvas/PopUpLevel/Close", "tap 266 1260");
        Assert.True(Active("Canvas/PopUpFacebook"));
        // Reopening level 12 and pressing Play loads the scene named after the level.
        s.Do("press Canvas/PopUpFacebook/Close", "tap 540 960", "press Canvas/PopUpLevel/Play", "wait 0.2");
        Assert.Equal("12", s.Scene);
    }

    [Fact]
    public void Job08_SpendDiamondsOnTheMap()
    {
        using Session s = new Session("Map", With(Level12, "currentDiamonds", 5, "Lives", 0, "gameOverTimes", 1,
            "Death_Date", System.DateTime.Now.ToString(), "ScoreLevel11", 1));
        // Level 11 is opened and closed first, then level 12; with 0 lives Play is disabled, and
        // level 12 has no stored score, so Get3Stars is hidden.
        s.Do("tap 266 960", "press Canvas/PopUpLevel/Close", "tap 540 960");
        Assert.False(Interactable("Canvas/PopUpLevel/Play"));
        Assert.False(Active("Canvas/PopUpLevel/Get3Stars"));
        // Buying lives refills them to 20 and re-enables Play without closing the popup.
        s.Do("press Canvas/PopUpLevel/Get20Lives", "wait 1.3");
        Assert.Equal(20, Int("Lives"));
        Assert.True(Interactable("Canvas/PopUpLevel/Play"));
        // Skipping level 12 raises Level to 13 and stores a one-star score for it.
        s.Do("press Canvas/PopUpLevel/SkipLevel", "wait 1.1");
        Assert.Equal(13, Int("Level"));
        Assert.Equal(1, Int("ScoreLevel12"));
        // The camera now stands at level 13: level 12 is one platform to the left.
        s.Do("tap 266 960", "press Canvas/PopUpLevel/Get3Stars", "wait 1.1");
        // The skipped level can then be raised to three stars from its popup.
        Assert.Equal(3, Int("ScoreLevel12"));
        // The five seeded diamonds have now gone on lives, the skip, the three stars and this
        // hint, leaving 0 diamonds and 1 hint.
        s.Do("press Canvas/PopUpLevel/Close", "press Canvas/HintsInfo", "press Canvas/PurchaseHelp/Buy");
        Assert.Equal(1, PurchaseManager.Hints);
        Assert.Equal(0, PurchaseManager.Diamonds);
        // With no diamonds left, SkipLevel opens the shop instead and Level stays 13.
        s.Do("wait 1.3", "tap 540 960", "press Canvas/PopUpLevel/SkipLevel");
        Assert.True(Active("Canvas/Shop"));
        Assert.Equal(13, Int("Level"));
        using Session bonus = new Session("Map", With(Level12, "Level", 11, "currentLevel", "11", "fb", 1, "currentDiamonds", 4));
        bonus.Do("tap 540 960", "press Canvas/PopUpLevel/SkipLevel", "wait 1.1", "tap 266 1260", "press Canvas/PopUpLevel/SkipLevel");
        Assert.Equal("11_fb_2", PlayerPrefs.GetString("currentLevel"));
        using Session last = new Session("Map", With(Level12, "Level", 30, "currentLevel", "30", "currentDiamonds", 2));
        last.Do("tap 540 960", "press Canvas/PopUpLevel/SkipLevel", "wait 1.2");
        Assert.Equal("Pieces", last.Scene);
    }

    [Fact]
    public void Job09_AWatchedVideoGivesADiamond()
    {
        using (Session s = new Session("Map", Level12))
        {
            // A watched video adds one diamond at once; the label catches up after 1.6 s. The
            // second session reaches the same video through the pause popup's shop.
            Assert.Contains("ad shown", s.Do("press Canvas/Diamonds", "press Canvas/Shop/Video"));
            Assert.Equal(1, PurchaseManager.Diamonds);
            s.Do("wait 1.6");
            Assert.Equal("1", Text("Canvas/Diamonds/Count"));
        }
        using (Session s = new Session("12", Level12))
        {
            s.Do("press Canvas/PauseButton", "press Canvas/PopUpPause/Shop", "press Canvas/Shop/Video", "wait 1.6");
            Assert.Equal(1, PurchaseManager.Diamonds);
            Assert.Equal("1", Text("Canvas/Diamonds/Count"));
        }
    }

    [Fact]
    public void Job10_TheStoreAnswersUnpaid()
    {
        using (Session s = new Session("Map", With(Level12, "currentDiamonds", 1)))
        {
            string said = s.Do("press Canvas/Premium", "press Canvas/Diamonds", "press Canvas/Shop/Diamonds10",
                "press Canvas/Shop/Diamonds25", "press Canvas/Shop/Diamonds50", "press Canvas/Settings/Restore");
            // Splitting on the phrase and subtracting one counts its occurrences, so four matches
            // give five pieces: one each for Premium and the three diamond packs. Restore logs
            // success but grants neither premium nor diamonds.
            Assert.Equal(4, said.Split("not paid").Length - 1);
            Assert.Contains("Purchases restored", said);
            Assert.False(PurchaseManager.IsPremium);
            Assert.Equal(1, PurchaseManager.Diamonds);
        }
        using (Session s = new Session("12", Level12))
        {
            // Inside a level the same store buttons leave diamonds at 0 and premium off.
            s.Do("press Canvas/PauseButton", "press Canvas/PopUpPause/Shop", "press Canvas/Shop/Diamonds10", "press Canvas/Shop/Premium");
            Assert.Equal(0, PurchaseManager.Diamonds);
            Assert.False(PurchaseManager.IsPremium);
        }
    }

    [Fact]
    public void Job11_SharingGivesOneDiamondAndRatingUnlocksTheStarLevels()
    {
        using (Session s = new Session("Map", Level12))
        {
            // With no fb key, the branch tap opens the share popup; sharing logs the post, stores
            // fb as 1 and grants one diamond.
            s.Do("tap 266 1260");
            Assert.Equal("Share on Facebook and get a diamond.", Text("Canvas/PopUpFacebook/Text"));
            Assert.Contains("facebook: posted", s.Do("press Canvas/PopUpFacebook/Share"));
            Assert.Equal(1, Int("fb"));
            Assert.Equal(1, PurchaseManager.Diamonds);
        }
        using (Session s = new Session("12", Level12))
        {
            // Winning with one Block and two DoubleBlock hits shows FirstSocial; posting from it
            // stores tw as 1, grants one diamond and hides that panel.
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock", "hit Blocks/DoubleBlock", "wait 0.5");
            Assert.True(Active("Canvas/PopUpWin/FirstSocial"));
            Assert.Contains("twitter: posted", s.Do("press Canvas/PopUpWin/Social/Twitter"));
            Assert.Equal(1, Int("tw"));
            Assert.Equal(1, PurchaseManager.Diamonds);
            Assert.False(Active("Canvas/PopUpWin/FirstSocial"));
        }
        using (Session s = new Session("Map", With(Level12, "currentLevel", "6")))
        {
            // The first star level stands 3 units above level 6.
            s.Do("tap 540 1260");
            // Star levels ask for a rating: the same button opens the store page and stores star
            // as 1.
            Assert.Equal("Rate the game to unlock these levels.", Text("Canvas/PopUpFacebook/Text"));
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=", s.Do("press Canvas/PopUpFacebook/Share"));
            Assert.Equal(1, Int("star"));
        }
    }

    [Fact]
    public void Job12_SwitchWorlds()
    {
        using Session s = new Session("Map", "Level", 97, "currentLevel", "96", "StartText", 1, "Metatron", 1);
        // The ball is fetched before switching so its renderer material can be compared with its
        // materials array afterwards.
        MapBall ball = Get<MapBall>("Player");
        // A Changed event, then the chaos button, starts the switch: ChaosActivated becomes 1, the
        // button hides and the Normal bool goes false. The next Changed event completes it with
        // chaos music, the ball's second material, the button back and the chaos highlighter on.
        s.Do("event WorldSwitch Changed", "press Canvas/ChaosButton");
        Assert.Equal(1, Int("ChaosActivated"));
        Assert.False(Active("Canvas/ChaosButton"));
        Assert.False(Get<Animator>("WorldSwitch").GetBool("Normal"));
        Assert.Contains("music: music_chaos", s.Do("event WorldSwitch Changed"));
        Assert.Same(ball.materials[1], ball.mr.material);
        Assert.True(Active("Canvas/ChaosButton"));
        Assert.True(Get<CSHighlighterController>("ChaosWorld/LevelsChaos").IsOn);
        s.Do("tap 540 960");
        // No Level_Chaos is stored, so the chaos popup opens level 1.
        Assert.Equal("1", Text("Canvas/PopUpLevel/Title"));
        // The button and one more Changed event return to the normal world, storing 0 and
        // restoring the first material.
        s.Do("press Canvas/PopUpLevel/Close", "press Canvas/ChaosButton", "event WorldSwitch Changed");
        Assert.Equal(0, Int("ChaosActivated"));
        Assert.Same(ball.materials[0], ball.mr.material);
    }

    [Fact]
    public void Job13_HelpPagesAndCredits()
    {
        using Session s = new Session("Map", Level12);
        s.Do("press Canvas/Settings/Help");
        // The help has 11 pages; Previous is hidden on page 1, and two Next presses then one
        // Previous leave page 2.
        Assert.Equal("1/11", Text("Canvas/PopUpHelp/Number"));
        Assert.False(Active("Canvas/PopUpHelp/Previous"));
        s.Do("press Canvas/PopUpHelp/Next", "press Canvas/PopUpHelp/Next");
        Assert.Equal("3/11", Text("Canvas/PopUpHelp/Number"));
        s.Do("press Canvas/PopUpHelp/Previous");
        Assert.Equal("2/11", Text("Canvas/PopUpHelp/Number"));
        s.Do("press Canvas/PopUpHelp/Close", "press Canvas/Settings/Credits");
        // The studio button in the credits opens the studio's site.
        Assert.Contains("open url: http://www.gamestudio.example/", s.Do("press Canvas/PopUpCredits/Studio"));
    }

    [Fact]
    public void Job14_DragTheMapCamera()
    {
        using Session s = new Session("Map", With(Level12, "Level", 2, "currentLevel", "2"));
        Transform cam = Find("Cameras/Camera").transform;
        float start = cam.localPosition.x;
        // A 600 pixel drag to the left moves the camera more than one unit to the right within 2
        // s, and the background keeps the camera's local position.
        s.Do("drag 900 960 300 960", "wait 2");
        Assert.True(cam.localPosition.x > start + 1);
        Assert.Equal(cam.localPosition, Find("Cameras/Background").transform.localPosition);
        // Two full drags to the right leave a SpringJoint on the camera, and within 3 s it settles
        // between x -2 and 2.
        s.Do("drag 100 960 1000 960", "drag 100 960 1000 960");
        Assert.NotNull(cam.GetComponent<SpringJoint>());
        s.Do("wait 3");
        Assert.InRange(cam.localPosition.x, -2f, 2f);
    }

    [Fact]
    public void Job15_AimAndShoot()
    {
        using Session s = new Session("12", Level12);
        // A tap with no drag spawns no ball and costs no life.
        s.Do("tap 540 360");
        Assert.Null(Object.FindObjectOfType<Ball>());
        Assert.Equal(20, Int("Lives"));
        // A drag 5 pixels sideways over 340 up still aims straight, EndPos.x 0; the shot draws a
        // two-point trajectory, sends the ball upwards and costs one life, 20 down to 19.
        s.Do("drag 540 360 545 700");
        Ball ball = Object.FindObjectOfType<Ball>();
        Assert.Equal(0, ball.EndPos.x, 3);
        Assert.Equal(2, ball.trajectory.positionCount);
        Assert.True(ball.rigidBody.velocity.y > 0);
        Assert.Equal(19, Int("Lives"));
        using Session rebound = new Session("12", Level12);
        // The flag is set on the prefab before the drag so the ball spawned by it has the flag;
        // the trajectory then gains a third point, and the bounce segment has the same length as
        // the aim segment.
        Get<BallManager>("Manager").ballPrefab.GetComponent<Ball>().hasRebounderRay = true;
        rebound.Do("drag 540 360 340 1360");
        ball = Object.FindObjectOfType<Ball>();
        Assert.Equal(3, ball.trajectory.positionCount);
        Vector3 bounce = ball.trajectory.GetPosition(2) - ball.trajectory.GetPosition(1);
        Assert.Equal((ball.EndPos - ball.StartPos).magnitude, bounce.magnitude, 3);
    }

    [Fact]
    public void Job16_HittingEveryBlockWinsTheLevel()
    {
        using (Session s = new Session("12", Level12))
        {
            // One Block and two DoubleBlock hits win: a second hit on Block is logged as out of
            // play, and the popup waits for the second DoubleBlock hit.
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock");
            Assert.Contains("out of play", s.Do("hit Blocks/Block"));
            Assert.False(Active("Canvas/PopUpWin"));
            s.Do("hit Blocks/DoubleBlock");
            Assert.True(Active("Canvas/PopUpWin"));
            // Winning the current level stores three stars and advances both Level and
            // currentLevel to 13.
            Assert.Equal(3, Int("ScoreLevel12"));
            Assert.Equal(13, Int("Level"));
            Assert.Equal("13", PlayerPrefs.GetString("currentLevel"));
            s.Do("press Canvas/PopUpWin/Map", "wait 0.2");
            Assert.Equal("Map", s.Scene);
        }
        using (Session s = new Session("30", With(Level12, "Level", 30, "currentLevel", "30")))
        {
            // Winning level 30 goes to Pieces; the first piece's AnimationEnded event shows 1/5,
            // and Continue returns to the map with the first world achievement unlocked.
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "press Canvas/PopUpWin/Map", "wait 0.2");
            Assert.Equal("Pieces", s.Scene);
            s.Do("event Pieces/Piece1 AnimationEnded");
            Assert.Equal("1/5", Text("Canvas/PopUpPiece/Pieces"));
            s.Do("press Canvas/PopUpPiece/Continue", "wait 0.2");
            Assert.Equal("Map", s.Scene);
            Assert.Contains(AchievementsManager.WORLDS[0], Social.Unlocked);
        }
    }

    [Fact]
    public void Job17_LosingTheBallTimeUpAndGameOver()
    {
        using Session s = new Session("12", With(Level12, "Lives", 3));
        BlockManager block = Get<BlockManager>("Blocks/Block");
        // The hit block stays on layer 0 until the ball reaches Field/Top, which moves it to layer
        // 8.
        s.Do("drag 540 360 540 600", "hit Blocks/Block");
        Assert.Equal(0, block.gameObject.layer);
        s.Do("hit Field/Top");
        Assert.Equal(8, block.gameObject.layer);
        // A Lose event with true on the heart plays Life_Lose.
        s.Do("event Canvas/Lives/Heart Lose true");
        Assert.Equal("Life_Lose", Get<Animator>("Canvas/Lives/Heart").LastState);
        // With no win after 81 s, the timeline animator runs and the lose popup reads Time up!
        // with Retry still enabled.
        s.Do("wait 81");
        Assert.True(Get<Animator>("Canvas/Timeline").enabled);
        Assert.Equal("Time up!", Text("Canvas/PopUpLose/Title"));
        Assert.True(Interactable("Canvas/PopUpLose/Main/Retry"));
        // Losing the last life shows Game over: Retry is disabled with a countdown of about 30 s,
        // gameOverTimes becomes 1 and Death_Date is stored; the rule test shows the next game over
        // waiting about 60 s.
        s.Do("press Canvas/PopUpLose/Main/Retry", "wait 0.2", "drag 540 360 540 600", "hit Field/Top");
        Assert.Equal("Game over", Text("Canvas/PopUpLose/Title"));
        Assert.False(Interactable("Canvas/PopUpLose/Main/Retry"));
        Assert.Matches("00:(29|30)", Text("Canvas/PopUpLose/Main/Retry/Text"));
        Assert.Equal(1, Int("gameOverTimes"));
        Assert.NotEqual("", PlayerPrefs.GetString("Death_Date"));
    }

    [Fact]
    public void Job18_PauseResumeRetryAndTheShopInALevel()
    {
        using Session s = new Session("12", With(Level12, "currentDiamonds", 4));
        // Paused for 90 s, longer than the 81 s that times out a running level, play stays stopped
        // and no lose popup appears.
        s.Do("press Canvas/PauseButton", "wait 90");
        Assert.False(LevelManager.instance.ballManager.playing);
        Assert.False(Active("Canvas/PopUpLose"));
        Assert.Equal("12", Text("Canvas/PopUpPause/Level"));
        s.Do("press Canvas/PopUpPause/Continue");
        Assert.True(LevelManager.instance.ballManager.playing);
        // Opening and closing the shop leaves the pause popup up, and Continue resumes play.
        s.Do("press Canvas/Diamonds", "press Canvas/Shop/Close", "press Canvas/PopUpPause/Continue");
        Assert.True(LevelManager.instance.ballManager.playing);
        // A hint from the level shop costs one diamond, 4 down to 3.
        s.Do("press Canvas/PauseButton", "press Canvas/PopUpPause/Shop", "press Canvas/Shop/Get1Hint", "wait 1.3");
        Assert.Equal(1, PurchaseManager.Hints);
        Assert.Equal(3, PurchaseManager.Diamonds);
        s.Do("press Canvas/Shop/Close", "press Canvas/PopUpPause/Hints");
        Assert.Equal("1", Text("Canvas/PopUpShotHelp/Hints"));
        // Ok closes the hint popup and leaves the pause popup showing.
        s.Do("press Canvas/PopUpShotHelp/Ok");
        Assert.False(Active("Canvas/PopUpShotHelp"));
        Assert.True(Active("Canvas/PopUpPause"));
        s.Do("press Canvas/PopUpPause/Map", "wait 0.2");
        Assert.Equal("Map", s.Scene);
        // Without the tutorial keys and with one life, losing shows RestoreMessage; pressing it
        // grants 3 diamonds, and restoring lives spends one, leaving 2, refills to 20 and stores
        // GastadoVidas as 1. Retry then reloads level 12.
        using (Session first = new Session("12", "Level", 12, "currentLevel", "12", "Lives", 1))
        {
            first.Do("drag 540 360 540 600", "hit Field/Top");
            Assert.True(Active("Canvas/PopUpLose/RestoreMessage"));
            first.Do("press Canvas/PopUpLose/RestoreMessage", "wait 1.6");
            Assert.Equal(3, PurchaseManager.Diamonds);
            first.Do("press Canvas/PopUpLose/FakeShop/Restore", "wait 1.8");
            Assert.Equal(20, Int("Lives"));
            Assert.Equal(2, PurchaseManager.Diamonds);
            Assert.Equal(1, Int("GastadoVidas"));
            first.Do("press Canvas/PopUpLose/Main/Retry", "wait 0.2");
            Assert.Equal("12", first.Scene);
        }
    }

    [Fact]
    public void Job19_HintsShowThePointThenTheArrow()
    {
        using Session s = new Session("12", With(Level12, "currentHelps", 2));
        // The first press shows the point and the second adds the arrow; both hints are spent and
        // ayuda_12 is stored as 2.
        s.Do("press Canvas/Hints");
        Assert.True(Active("Blocks/Help/Point"));
        Assert.False(Active("Blocks/Help/Arrow"));
        s.Do("press Canvas/Hints");
        Assert.True(Active("Blocks/Help/Arrow"));
        Assert.Equal(0, PurchaseManager.Hints);
        Assert.Equal(2, Int("ayuda_12"));
    }

    [Fact]
    public void Job20_Tutorials()
    {
        // The level 1 tutorial holds play until Play; Next moves to page 2 of 3, and Play starts
        // the ball manager and closes with PopUp_OUT.
        using (Session s = new Session("1", "StartText", 1))
        {
            Assert.False(LevelManager.instance.ballManager.playing);
            s.Do("press Canvas/Tutorial/Next");
            Assert.Equal("2/3", Text("Canvas/Tutorial/Number"));
            s.Do("press Canvas/Tutorial/Play");
            Assert.True(LevelManager.instance.ballManager.playing);
            Assert.Equal("PopUp_OUT", Get<Animator>("Canvas/Tutorial").LastState);
        }
        // Level 2 reaches the Tutorial state within 0.2 s, and the first drag sets tutorialOff.
        using (Session s = new Session("2", "Level", 2, "currentLevel", "2"))
        {
            s.Do("wait 0.2");
            Assert.Equal("Tutorial", Get<Animator>("Canvas/Tutorial").LastState);
            s.Do("drag 540 360 540 600");
            Assert.True(Get<Animator>("Canvas/Tutorial").GetBool("tutorialOff"));
        }
        // Without UsadoAyudas, level 4 runs the hints tutorial: the Llamar event plays the punchy
        // tween on FakeHints, 3 diamonds are granted, two hints are bought in the fake shop, and
        // two FakeHints presses show the point then the arrow. It ends with the real Hints button,
        // UsadoAyudas stored as 1 and play running.
        using (Session s = new Session("4", "Level", 4, "currentLevel", "4", "Lives", 20))
        {
            Assert.Equal("You have hints to help you with this level.", Text("Canvas/HelpTutorial/Instructions"));
            s.Do("event Canvas/Intro Llamar");
            Assert.True(iTweenEvent.GetEvent(Find("Canvas/FakeHints"), "punchy").IsPlaying);
            s.Do("press Canvas/HelpTutorial/Ok", "press Canvas/FakeHints", "press Canvas/HelpTutorial/Ok", "wait 1.6");
            Assert.Equal(3, PurchaseManager.Diamonds);
            s.Do("press Canvas/FakeShop/Get1Hint", "wait 2.5", "press Canvas/HelpTutorial/Ok", "press Canvas/FakeShop/Get1Hint", "wait 2.5");
            Assert.Equal(2, PurchaseManager.Hints);
            s.Do("press Canvas/HelpTutorial/Ok", "press Canvas/FakeHints", "wait 1.6");
            Assert.Equal("This is the point to shoot from.", Text("Canvas/HelpTutorial/Instructions"));
            s.Do("press Canvas/HelpTutorial/Ok", "press Canvas/FakeHints", "wait 1.6", "press Canvas/HelpTutorial/Ok");
            Assert.True(Active("Blocks/Help/Arrow"));
            Assert.True(Active("Canvas/Hints"));
            Assert.False(Active("Canvas/FakeHints"));
            Assert.Equal(1, Int("UsadoAyudas"));
            Assert.True(LevelManager.instance.ballManager.playing);
        }
    }

    [Fact]
    public void Job21_TheFinaleLeadsToMiddleTextOrEndText()
    {
        using (Session s = new Session("96", With(Level12, "Level", 96, "currentLevel", "96")))
        {
            // At level 96 the win fires Metatron's Bola trigger and the win popup appears only
            // after 8 s; in the normal world it stores ChaosActivated 1 and leads to MiddleText.
            s.Do("drag 540 360 540 600", "hit Blocks/Block");
            Assert.True(Get<Animator>("Metatron").IsTriggered("Bola"));
            s.Do("wait 8");
            Assert.True(Active("Canvas/PopUpWin"));
            Assert.Equal(1, Int("ChaosActivated"));
            s.Do("press Canvas/PopUpWin/Map", "wait 0.2");
            Assert.Equal("MiddleText", s.Scene);
        }
        // In chaos with Level_Chaos 96, the same win leads to EndText instead.
        using (Session s = new Session("96", With(Level12, "Level", 97, "ChaosActivated", 1, "Level_Chaos", 96)))
        {
            s.Do("drag 540 360 540 600", "hit Blocks/Block", "wait 8", "press Canvas/PopUpWin/Map", "wait 0.2");
            Assert.Equal("EndText", s.Scene);
        }
    }

    [Fact]
    public void Job22_ComingBackAfterDaysAway()
    {
        using Session s = new Session("Title", "Level", 97, "Level_Chaos", 20, "Lives", 3, "Exit_Date", System.DateTime.Now.AddDays(-5).ToString());
        Assert.Equal("YOUR_ONESIGNAL_APP_ID", OneSignal.AppId);
        // Five days away: focus grants 3 diamonds, stores ayuda_Chaos_20 as 1 for the stored
        // Level_Chaos 20, and refills lives.
        s.Do("focus on");
        Assert.Equal(3, PurchaseManager.Diamonds);
        Assert.Equal(1, Int("ayuda_Chaos_20"));
        Assert.Equal(20, Int("Lives"));
        // Losing focus leaves three pending local notifications, the first about full lives.
        s.Do("focus off");
        Assert.Equal(3, LocalNotifications.Pending.Count);
        Assert.Contains("Your lives are full again", LocalNotifications.Pending[0]);
    }

    [Fact]
    public void Job23_TextsComeFromTheLanguageFile()
    {
        // Both the map's restore label and the title's Play label are expected to come from the
        // language file.
        using (new Session("Map"))
            Assert.Equal("Restore purchases", Text("Canvas/Settings/Restore/Text"));
        using Session s = new Session("Title");
        Assert.Equal("Play", Text("Canvas/Play/Text"));
        // Only the top folder of src is searched, as GetFiles is called without a search option,
        // and only literal word keys in GetTextValue calls match; keys built at runtime are not
        // collected. The timeup check confirms the scan found keys at all.
        string[] keys = System.IO.Directory.GetFiles(Source, "*.cs")
            .SelectMany(f => System.Text.RegularExpressions.Regex.Matches(System.IO.File.ReadAllText(f), "GetTextValue\\(\"(\\w+)\"\\)"))
            .Select(m => m.Groups[1].Value).Distinct().ToArray();
        Assert.Contains("timeup", keys);
        Assert.All(keys, key => Assert.NotNull(SmartLocalization.LanguageManager.Instance.GetTextValue(key)));
    }

    static string Source
    {
        get
        {
            // Walks up from the test binaries until a folder holding src is found.
            string dir = System.AppContext.BaseDirectory;
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir, "src")))
                dir = System.IO.Path.GetDirectoryName(dir);
            return System.IO.Path.Combine(dir, "src");
        }
    }

    [Fact]
    public void Job24_AnalyticsEvents()
    {
        using Session s = new Session("12", With(Level12, "currentDiamonds", 5));
        // A three-hit win logs LevelCompleted with score 3, and MoreStars logs Buying Stars for
        // level 12.
        Assert.Contains("analytics: LevelCompleted levelname=12 levelscore=3", s.Do("drag 540 360 540 600", "hit Blocks/Block", "hit Blocks/DoubleBlock", "hit Blocks/DoubleBlock"));
        Assert.Contains("analytics: Buying Stars Level=12", s.Do("press Canvas/PopUpWin/MoreStars"));
        s.Do("press Canvas/PopUpWin/Map", "wait 0.2", "tap 540 960");
        // After that win the current level is 13, so skipping from the map logs level 13.
        Assert.Contains("analytics: Skipped Level Level=13", s.Do("press Canvas/PopUpLevel/SkipLevel"));
    }

    [Fact]
    public void Job25_MusicByWorldAndSoundsMutedBySettings()
    {
        // The chaos world plays chaos music even on the title, and with Sound 0 the init sound is
        // logged as muted; the default is normal music.
        using (Session s = new Session("Title", "Level", 97, "ChaosActivated", 1, "Sound", 0))
        {
            Assert.Contains("music: music_chaos", s.Output);
            Assert.Contains("sound: init (muted)", s.Output);
        }
        using (Session s = new Session("Title"))
            Assert.Contains("music: music_normal", s.Output);
    }

    [Fact]
    public void Job26_LevelColoursAndEffects()
    {
        // Level 40 colours the camera background, the top gradient, the pause icon and the pause
        // button's normal colour, and the canvas renders through the main camera.
        using (Session s = new Session("40", With(Level12, "Level", 40, "currentLevel", "40")))
        {
            Assert.Equal(ColorManager.LevelBackgroundColor("40"), Camera.main.backgroundColor);
            Assert.Equal(ColorManager.LevelGradientColor("40"), Get<Image>("Canvas/Gradient/Top").color);
            Assert.Equal(ColorManager.LevelTextColor("40"), Get<Image>("Canvas/PauseButton/Icon").color);
            Assert.Equal(ColorManager.LevelTextColor("40"), Get<Button>("Canvas/PauseButton").colors.normalColor);
            Assert.Same(Camera.main, Get<Canvas>("Canvas").worldCamera);
            // A block hit spawns an Impact clone, gone again within 1.1 s.
            s.Do("drag 540 360 540 600", "hit Blocks/Block");
            Assert.NotNull(GameObject.Find("Impact(Clone)"));
            s.Do("wait 1.1");
            Assert.Null(GameObject.Find("Impact(Clone)"));
        }
        using (Session s = new Session("Map", Level12))
        {
            s.Do("wait 0.1");
            // Only the first of five buffered particles is checked; converting bc to Color32
            // rounds it to bytes, so only the byte RGB values are compared and alpha is left out.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[5];
            Get<ParticleSystem>("Particles").GetParticles(particles);
            Color32 bc = new Color(ColorManager.bc.r, ColorManager.bc.g, ColorManager.bc.b);
            Assert.Equal(new[] { bc.r, bc.g, bc.b }, new[] { particles[0].startColor.r, particles[0].startColor.g, particles[0].startColor.b });
            // The water material is fetched before waiting; after 0.6 s its texture is water1.
            Material water = Get<Renderer>("Water").material;
            s.Do("wait 0.6");
            Assert.Equal("water1", water.mainTexture.name);
            // The ground image takes bc's RGB with alpha 1, as this Color constructor sets alpha
            // to 1.
            Assert.Equal(new Color(ColorManager.bc.r, ColorManager.bc.g, ColorManager.bc.b), Get<Image>("Canvas/Ground").color);
            // The title button starts the fade animator's Fade Out state.
            s.Do("press Canvas/Settings/Title");
            Assert.Equal("Fade Out", Get<Animator>("Canvas/Fade").LastState);
        }
        using (Session s = new Session("Title"))
        {
            // After 7 s both title star animators are enabled.
            s.Do("wait 7");
            Assert.True(Get<Animator>("Canvas/Star1").enabled && Get<Animator>("Canvas/Star3").enabled);
        }
        // currentPiece is a static field, so it is set here rather than left to whichever test ran
        // before; the winning rule test leaves it at 1.
        PieceManager.currentPiece = 0;
        using (Session s = new Session("Pieces"))
        {
            // After the first piece's AnimationEnded event and 0.6 s, the glow alpha exceeds 0.9;
            // the Loop event sets the static GlowEffect.loop flag.
            s.Do("event Pieces/Piece1 AnimationEnded", "wait 0.6");
            Image glow = Get<GlowEffect>("Canvas/PopUpPiece/Image").glow;
            Assert.True(glow.color.a > 0.9f);
            s.Do("event Canvas/PopUpPiece/Image Loop", "wait 1");
            Assert.True(GlowEffect.loop);
        }
    }
}
