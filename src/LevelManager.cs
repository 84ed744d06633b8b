/*
 * Runs one level. A timer bar shrinks over levelTime while play is active, a block count decides
 * the win, and timeouts or running out of lives lead to the lose popup. Progress, stars,
 * next-level pointers and spent lives are stored in PlayerPrefs, and each key gets a "_Chaos"
 * suffix when MapManager.ChaosActive is set, so chaos runs keep separate records. The countdown
 * state (startTime, elapsedTime, countDown) is shared by StartCountDown, PauseCountDown,
 * ResumeCountDown and Update, so StopTime has to run before elapsedTime is read. Several shop
 * actions spend diamonds, lock the lives and diamond buttons while an animation coroutine runs,
 * and unlock them at its end; purchase and share handlers subscribe just before a request and
 * unsubscribe on their first result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class LevelManager : MonoBehaviour
{
	public Image timeline;
	public float levelTime = 40;
	public float shotTime;
	public Fade fade;
	public LivesManager livesManager;
	public Ayuda helpManager;
	public PopUpWin popupWin;
	public PopUpLose popupLose;
	public PopUpPause popupPause;
	public GameObject buttonWatchVideo;
	public GameObject buttonInApp;

	public GameObject punto;
	public GameObject flecha;
	public ShopManager shop;

	public Transform blocksTransform;

	/// <summary>
	/// These change events start as empty delegates, so they can be invoked without a null check;
	/// the properties below raise them after each write.
	/// </summary>
	public Action OnDiamondsChanged = () => { };

	public Action OnLivesChanged = ()=>{};

	public Action OnHelpsChanged = () => { };

	public Action OnStarsChanged = () => { };

	public Action OnPosted = delegate { };

	/// <summary>
	/// Diamonds and Helps read and write PurchaseManager's static counts, so the values persist
	/// beyond this scene.
	/// </summary>
	public int Diamonds { set { PurchaseManager.Diamonds = value; OnDiamondsChanged(); }  get { return PurchaseManager.Diamonds; } }

	/// <summary>
	/// The setter turns an absolute count into a delta for LivesManager.AddLives. For example,
	/// setting 20 when there are 5 current lives passes +15, and AddLives decides whether the
	/// change is applied.
	/// </summary>
	public int Lives { set { livesManager.AddLives(value - livesManager.currentLives); OnLivesChanged();}  get { return livesManager.currentLives; } }

	public int Helps { set { PurchaseManager.Hints = value;	OnHelpsChanged();} get { return PurchaseManager.Hints; } }

	/// <summary>
	/// The best star count for the active scene, stored under "ScoreLevel" plus the scene name plus
	/// the chaos suffix, with 0 as the default.
	/// </summary>
	public int Stars { get {
			string chaos = string.Empty;
			if(MapManager.ChaosActive)
			{
				chaos = "_Chaos";
			}
			return PlayerPrefs.GetInt("ScoreLevel"+SceneManager.GetActiveScene().name + chaos, 0);
		}
		set { 
			string chaos = string.Empty;
			if (MapManager.ChaosActive) {
				chaos = "_Chaos";
			}
			PlayerPrefs.SetInt("ScoreLevel" + SceneManager.GetActiveScene().name + chaos, value);
			OnStarsChanged();
		} }

	public static LevelManager instance;

	public BallManager ballManager;

	public Action OnAnimationBegin = delegate { };

	public Action OnAnimationEnd = delegate { };

	public Action OnGiveLiveAnimationBegin = delegate { };

	public Action OnGiveLiveAnimationEnd = delegate { };

	public GameObject chaosParticles;

	public void Awake()
	{
		// Only the first LevelManager becomes instance, and a later one destroys its own
		// GameObject. Awake still goes on to record the current level and cache the Blocks
		// transform either way.
		if (instance == null)
		//if not, set instance to this
			instance = this;
		//If instance already exists and it's not this:
		else if (instance != this)
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a LevelManager.
			Destroy(gameObject);

		SaveAsCurrentLevel();
		blocksTransform = GameObject.FindWithTag ("Blocks").transform;
	}

	public virtual void Pause ()
	{
		StopTime ();
		popupPause.Show (true);
	}

	/// <summary>
	/// Stops the ball and freezes the countdown. Afterwards elapsedTime holds the seconds since the
	/// countdown started, which RestOfWin hands to achievements.
	/// </summary>
	public virtual void StopTime ()
	{
		LevelManager.instance.ballManager.playing = false;
		PauseCountDown ();
	}

	public virtual void Shop ()
	{
		shop.Show (true);
	}

	public bool countDown;
	public virtual void Start ()
	{
		// In chaos mode one of four layouts is picked at random (the int overload of Range
		// excludes 4). Case 0 keeps the blocks as they are, 1 mirrors them horizontally, 2
		// vertically and 3 both; the tutorial is then switched off.
		if (MapManager.ChaosActive) {
			int random = UnityEngine.Random.Range (0, 4);
			switch(random){
			case 0:
				//normal scale
				break;
			case 1:
				GameObject.FindWithTag ("Blocks").transform.localScale = new Vector3 (-1,1,1);
				break;
			case 2:
				GameObject.FindWithTag ("Blocks").transform.localScale = new Vector3 (1,-1,1);
				break;
			case 3:
				GameObject.FindWithTag ("Blocks").transform.localScale = new Vector3 (-1,-1,1);
				break;
			}
			ballManager.DisableTutorial();
		} else {
			// Outside chaos the player gets twice the time, so the default 40 becomes 80 seconds.
			levelTime *= 2;
		}
		Camera.main.backgroundColor = ColorManager.LevelBackgroundColor(SceneManager.GetActiveScene().name);
		chaosParticles.SetActive(MapManager.ChaosActive);
		livesManager.Initialize();
		lostLives = 0;
		// When countDown is still false here, RestoreBlocks resumes the countdown from
		// elapsedTime. The branches below then either restart it with StartCountDown or stop it
		// again.
		RestoreBlocks();

		// If the tutorial is showing, chaos mode dismisses it and starts at once; otherwise time
		// and the ball stay stopped.
		if (ballManager.TutorialEnabled())
		{
			// si el chaos esta activado, o el tutorial ya fue visto y debo empezar el countdown
			if(MapManager.ChaosActive)
			{
				ballManager.DisableTutorial();
				StartCountDown();
				ballManager.playing = true;
			}
			else
			{
				StopTime();
			}
		} else
		{
			StartCountDown();
			ballManager.playing = true;
		}
	}

	/// <summary>
	/// Restarts the timer from the full levelTime by resetting startTime to now.
	/// </summary>
	public void StartCountDown()
	{
		startTime = Time.time;
		countDown = true;
	}

	/// <summary>
	/// Saves how far the timer has run, so ResumeCountDown can continue from the same point.
	/// </summary>
	public void PauseCountDown()
	{
		countDown = false;
		elapsedTime = Time.time - startTime;

	}

	/// <summary>
	/// Shifts startTime back by the saved elapsed time. For example, pausing after 15 s and
	/// resuming at time 100 gives a startTime of 85, so the bar continues where it stopped.
	/// </summary>
	public void ResumeCountDown()
	{
		startTime = Time.time - elapsedTime;
		countDown = true;
	}

	private float startTime;
	private float elapsedTime;
	void Update()
	{
		if(countDown)
		{
			// This is the fraction of time left. With levelTime 80 and 20 s gone, (80 - 20) / 80 =
			// 0.75, and the bar's x scale shrinks to match.
			float scale = (levelTime - Time.time + startTime) / levelTime;
			timeline.rectTransform.localScale = new Vector3(scale, 1, 1);
			// Both popup paths call StopTime, which clears countDown, so this branch fires once
			// per timeout.
			if( scale <= 0 ){
				// el timer ya termino, ahora debo revisar si es que el jugador poseee mas vidas o no.
				if(livesManager.currentLives > 0)
				{
					ShowTimeUpPopUp();
				}
				else
				{
					ShowLosePopUp();
				}
				
			}
		}
	}
	public int lostLives = 0;
	/// <summary>
	/// Counts the life lost in this attempt, for star scoring and the spent-lives total, and takes
	/// one life from LivesManager.
	/// </summary>
	public void LoseLife(bool timeOver)
	{
		lostLives++;
		livesManager.AddLives (-1);
	}

	int blocksToWin;
	/// <summary>
	/// Called once per cleared block. The win popup appears only when the count reaches exactly
	/// zero.
	/// </summary>
	public virtual void DecreaseBlock()
	{
		blocksToWin--;
		if( blocksToWin == 0 ){
			//win
			ShowWinPopUp();
		}
	}

	[HideInInspector]
	public bool restoreAllChanging;

	public void RestoreBlocks()
	{
		// The target is one fewer than the number of children under the Blocks object. Children
		// tagged Ayuda are skipped, and for those tagged Moviendo the MovingBlock's hijo is
		// restored instead of the child itself.
		blocksToWin = GameObject.FindWithTag ("Blocks").transform.childCount - 1;
		foreach (Transform child in GameObject.FindWithTag ("Blocks").transform) {
			if (child.gameObject.tag != "Ayuda") {
				if (child.gameObject.tag != "Moviendo")
					child.gameObject.SendMessage ("RestoreBlock");
				else 
					child.gameObject.GetComponent<MovingBlock> ().hijo.SendMessage ("RestoreBlock");

			} 
		}

		restoreAllChanging = false;
		// Resumes the countdown only if it is not already running, so a restore during play does
		// not reset the timer.
		if (!countDown)
		{
			ResumeCountDown();
		}
	}
	private bool showPieceAnimation = false;
	/// <summary>
	/// The shared end of a win, used by a normal win and by a skipped level. It stops play, shows
	/// the popup with the points, advances saved progress, logs analytics and hands the frozen
	/// elapsedTime to achievements.
	/// </summary>
	public void RestOfWin(int points)
	{
		StopTime ();
		this.GetComponent<BallManager>().enabled = false;
		popupWin.Show (true, points);

		string chaos;

		SaveNextLevel (SceneManager.GetActiveScene().name);
		PlayerPrefs.Save ();
		chaos = string.Empty;
		if (MapManager.ChaosActive) {
			chaos = "_Chaos";
		}
		// Finishing scene "96" unlocks chaos mode and stores the higher of the new and the saved
		// score.
		if(SceneManager.GetActiveScene().name == "96")
		{
			PlayerPrefs.SetInt ("ChaosActivated", 1);
			PlayerPrefs.SetInt ("ScoreLevel" + SceneManager.GetActiveScene ().name + chaos, Mathf.Max (points, PlayerPrefs.GetInt ("ScoreLevel" + SceneManager.GetActiveScene ().name + chaos, 0)));
			PlayerPrefs.Save ();
		}
		// The shots field reports the spent-lives total that ShowLosePopUp accumulates for this
		// level.
		Analytics.CustomEvent("LevelCompleted",
			new Dictionary<string, object>
			{
				{ "levelname", SceneManager.GetActiveScene().name + chaos },
				{ "levelscore", points },
				{ "shots", PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name + chaos +"_SpendLives", 0) }
			});

		AchievementsManager.instance.CalculateAchievements (elapsedTime);
	}

	public void ShowWinPopUp()
	{
		StopTime ();
		this.GetComponent<BallManager>().enabled = false;
		int shots = lostLives;
		float shotElapsedTime = (shotTime - startTime);
		int points = CalculateStars (shots, shotElapsedTime);
		SaveScore (points);
		RestOfWin (points);

		// After a win the player gets one life back through LivesManager.
		livesManager.AddLives (1);
	}
	public void SaveScore(int points)
	{
		// Keeps only the best result, so replaying for fewer stars never lowers a saved score.
		if( points > Stars ){
			Stars = points;
		}
	}

	/// <summary>
	/// Works out the next level from the finished scene name. Bonus series are recognised by "fb",
	/// "star" or "tw" in the name, checked in that order; the prefix is stripped and the rest
	/// parsed. Other names are parsed directly as numbers, so a non-numeric name makes int.Parse
	/// throw.
	/// </summary>
	public void SaveNextLevel(string levelSelected)
	{
		string chaos = string.Empty;
		if (MapManager.ChaosActive) {
			chaos = "_Chaos";
		}
		if(levelSelected.Contains("fb"))
		{
			// For example, "11_fb_3" gives 3. Below MAXFBLEVEL the series pointer becomes 4 and
			// currentLevel becomes "11_fb_4"; otherwise currentLevel falls back to the main
			// "Level" progress.
			string value = levelSelected.Replace ("11_fb_", string.Empty);
			int nivel = int.Parse (value);
			if( nivel < MapManager.MAXFBLEVEL){
				PlayerPrefs.SetInt("FBLevel" + chaos ,nivel+1);
				PlayerPrefs.SetString("currentLevel" + chaos ,"11_fb_" + (nivel+1));
			}else{
				PlayerPrefs.SetString("currentLevel" + chaos ,PlayerPrefs.GetInt("Level" + chaos ,1).ToString());
			}
		}
		else if(levelSelected.Contains("star"))
		{
			string value = levelSelected.Replace ("6_star_", string.Empty);
			int nivel = int.Parse (value);
			if( nivel < MapManager.MAXSTARLEVEL){
				PlayerPrefs.SetInt("STARLevel" + chaos ,nivel+1);
				PlayerPrefs.SetString("currentLevel" + chaos ,"6_star_" + (nivel+1));
			}else{
				PlayerPrefs.SetString("currentLevel" + chaos ,PlayerPrefs.GetInt("Level" + chaos ,1).ToString());
			}
		}
		else if(levelSelected.Contains("tw"))
		{
			string value = levelSelected.Replace ("61_tw_", string.Empty);
			int nivel = int.Parse (value);
			if( nivel < MapManager.MAXTWLEVEL){
				PlayerPrefs.SetInt("TWLevel" + chaos ,nivel+1);
				PlayerPrefs.SetString("currentLevel" + chaos ,"61_tw_" + (nivel+1));
			}else{
				PlayerPrefs.SetString("currentLevel" + chaos ,PlayerPrefs.GetInt("Level" + chaos ,1).ToString());
			}
		}else		
		{
			// Main progress moves on only when the finished level is at or past the stored
			// frontier, so replaying an older level changes nothing. For example, finishing "12"
			// with Level at 12 stores 13.
			if(int.Parse(levelSelected) >= PlayerPrefs.GetInt("Level" + chaos, 1) )
			{
				// Finishing a level equal to one of the MAXLEVEL boundaries selects a piece index
				// and sets showPieceAnimation, which makes ChangeSceneCoroutine load "Pieces"
				// instead of "Map".
				if(levelSelected == MapManager.MAXLEVEL1.ToString())
				{
					PieceManager.currentPiece = 0;
					showPieceAnimation = true;
				}else if(levelSelected == MapManager.MAXLEVEL2.ToString())
				{
					PieceManager.currentPiece = 1;
					showPieceAnimation = true;
				}
				if(levelSelected == MapManager.MAXLEVEL3.ToString())
				{
					PieceManager.currentPiece = 2;
					showPieceAnimation = true;
				}else if(levelSelected == MapManager.MAXLEVEL4.ToString())
				{
					PieceManager.currentPiece = 3;
					showPieceAnimation = true;
				}else if(levelSelected == MapManager.MAXLEVEL5.ToString())
				{
					PieceManager.currentPiece = 4;
					showPieceAnimation = true;
				}
				PlayerPrefs.SetInt( "Level" + chaos, PlayerPrefs.GetInt("Level" + chaos, 1)+1);
			}
			// Levels below 96 point currentLevel at the next number; at 96 currentLevel is left as
			// it is.
			if(int.Parse(levelSelected) < 96)
			{
				PlayerPrefs.SetString("currentLevel" + chaos, (int.Parse(levelSelected)+1).ToString());
			}
		}
	}

	public void SaveAsCurrentLevel()
	{
		string chaos = string.Empty;
		if (MapManager.ChaosActive) {
			chaos = "_Chaos";
		}
		if(SceneManager.GetActiveScene().name.Contains("fb"))
		{
			string value = SceneManager.GetActiveScene().name.Replace ("11_fb_", string.Empty);
			int nivel = int.Parse (value);

			PlayerPrefs.SetString("currentLevel" + chaos, "11_fb_" + nivel );
		}else if(SceneManager.GetActiveScene().name.Contains("star"))
		{
			string value = SceneManager.GetActiveScene().name.Replace ("6_star_", string.Empty);
			int nivel = int.Parse (value);
			PlayerPrefs.SetString("currentLevel" + chaos, "6_star_" + nivel );
		}else if(SceneManager.GetActiveScene().name.Contains("tw"))
		{
			string value = SceneManager.GetActiveScene().name.Replace ("61_tw_", string.Empty);
			int nivel = int.Parse (value);
			PlayerPrefs.SetString("currentLevel" + chaos, "61_tw_" + nivel );
		}else	
		{
			// Parsing and reprinting keeps the stored value numeric, so a scene named "07" would
			// be stored as "7", and a non-numeric name throws.
			PlayerPrefs.SetString("currentLevel" + chaos, int.Parse( SceneManager.GetActiveScene().name ).ToString() );
		}
	}

	private int CalculateStars(int shots, float elapsedTime)
	{
		// Fewer than 2 lost lives within 10 s gives 3 stars, and fewer than 5 within 20 s gives 2;
		// anything else gives 1. For example, 3 lives lost in 15 s earns 2 stars.
		if (shots < 2 && elapsedTime <= 10)
			return 3;
		else if (shots < 5 && elapsedTime <= 20)
			return 2;
		else
			return 1;
	}

	public void ShowTimeUpPopUp()
	{
		LoseLife (true);
		StopTime ();
		ballManager.DestroyPreviousBall ();
		// The third argument tells the popup whether lives remain. With none left, CountDownDaemon
		// starts a countdown shown on the popup's button text.
		popupLose.Show (true,true, livesManager.currentLives > 0);

		if (Lives <= 0) {
			CountDownDaemon.instance.SetExternalText(popupLose.buttonText);
			CountDownDaemon.instance.InitializeCountDown();
		}
	}

	public void ShowLosePopUp()
	{
		ballManager.DestroyPreviousBall ();
		StopTime ();
		popupLose.Show (true);
		CountDownDaemon.instance.SetExternalText(popupLose.buttonText);
		CountDownDaemon.instance.InitializeCountDown();
		string chaos = string.Empty;
		if(MapManager.ChaosActive)
		{
			chaos = "_Chaos";
		}
		// Lost lives are added to the level's spent-lives total only while the level has no saved
		// score, so the total covers attempts before the first win.
		if(PlayerPrefs.GetInt("ScoreLevel" + SceneManager.GetActiveScene().name + chaos, 0) == 0)
		{
			PlayerPrefs.SetInt("Level" + SceneManager.GetActiveScene().name + chaos + "_SpendLives", PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name+ chaos +"_SpendLives", 0) + lostLives);
		}
	}

	public void _WatchVideo()
	{
		AdsManager.instance.ShowRewardedAd (this.gameObject);
	}

	public void _ChangeScene(string scene)
	{
		this.ballManager.playing = false; 
		StartCoroutine(ChangeSceneCoroutine(scene));
	}

	/// <summary>
	/// One diamond buys a full 3-star result; without enough diamonds the shop opens instead.
	/// </summary>
	public void _Get3Stars()
	{
		SoundManager.instance.PlaySound (1);
		if (Diamonds >= 1) {
			string chaos = string.Empty;
			if(MapManager.ChaosActive)
			{
				chaos = "_Chaos";
			}
			Analytics.CustomEvent("Buying Stars",
				new Dictionary<string, object>
				{
					{ "Level", SceneManager.GetActiveScene().name + chaos }
				});
			StartCoroutine(popupWin.Give3Stars());
			SaveScore(3);
			Diamonds--;
		} else {
			Shop();
		}
	}

	/// <summary>
	/// Two diamonds skip the level: the lose popup closes and SkipLevels plays a one-star win.
	/// </summary>
	public void _SkipLevel()
	{
		SoundManager.instance.PlaySound (1);
		if (Diamonds >= 2) {
			string chaos = string.Empty;
			if(MapManager.ChaosActive)
			{
				chaos = "_Chaos";
			}
			Analytics.CustomEvent("Skipped Level",
				new Dictionary<string, object>
				{
					{ "Level", SceneManager.GetActiveScene().name + chaos }
				});

			Diamonds -= 2;
			popupLose.Show(false);

			StartCoroutine(SkipLevels());
		} else {
			Shop();
		}
	}

	/// <summary>
	/// Records 1 star and shows the win popup with all stars dimmed. It lights the first star after
	/// 0.5 s, then finishes the win through RestOfWin(1) one second later.
	/// </summary>
	public IEnumerator SkipLevels()
	{
		SaveScore (1);
		popupWin.Show(true);
		popupWin.stars[0].Glow(false);
		popupWin.stars[1].Glow(false);
		popupWin.stars[2].Glow(false);
		yield return new WaitForSeconds(0.5f);
		popupWin.truco = true;
		popupWin.stars[0].Give();
		SoundManager.instance.PlaySound(6);
		yield return new WaitForSeconds(1f);
		RestOfWin(1);
	}

	public void _Get20Lives()
	{
		// Needs both a diamond and zero lives; with lives left, the shop opens even if there are
		// enough diamonds.
		if (Diamonds >= 1 && Lives == 0) {
			SoundManager.instance.PlaySound (3);
			string chaos = string.Empty;
			if(MapManager.ChaosActive)
			{
				chaos = "_Chaos";
			}
			Analytics.CustomEvent("Buying lifes",
				new Dictionary<string, object>
				{
					{ "ActualLevel", SceneManager.GetActiveScene().name+chaos }
				});
			Diamonds--;
			PlayerPrefs.SetInt("gameOverTimes", 0);
			PlayerPrefs.Save();
			CountDownDaemon.instance.CancelCountDown();
			shop.diamonds.GetComponent<Animator>().enabled = true;
			shop.diamonds.GetComponent<Animator>().Play("punchDiamond",0,0f);

			livesManager.anim.enabled = true;
			livesManager.anim.Play("BuyLives");

			// The lives and diamond buttons stay non-interactive until FinishLives re-enables
			// them.
			instance.livesManager.GetComponent<Button>().interactable = false;
			instance.shop.diamonds.GetComponent<Button>().interactable = false;
			OnGiveLiveAnimationBegin ();

			StartCoroutine(FinishLives());
		} else {
			Shop();
		}
	}

	public IEnumerator FinishLives()
	{
		yield return new WaitForSeconds(1.2f);
		livesManager.GetComponent<Animator>().enabled = true;
		livesManager.GetComponent<Animator>().Play("punchDiamond",0,0f);
		// Through the Lives setter, this becomes a delta up to LivesManager.MAXLIVES (20) and
		// raises OnLivesChanged.
		Lives = LivesManager.MAXLIVES;
		livesManager.anim.enabled = false;
		yield return new WaitForSeconds(0.5f);
		OnGiveLiveAnimationEnd ();
		instance.livesManager.GetComponent<Button>().interactable = true;
		instance.shop.diamonds.GetComponent<Button>().interactable = true;
	}

	public void _Get1Help()
	{
		if (Diamonds >= 1) {
			SoundManager.instance.PlaySound (3);
			Diamonds -= 1;
			Analytics.CustomEvent("Buying Help", new Dictionary<string, object>());
			PurchaseManager.Hints++;

			shop.InstantShow (false);
			shop.diamonds.GetComponent<Animator>().enabled = true;
			shop.diamonds.GetComponent<Animator>().Play("punchDiamond",0,0f);
			popupPause.InstantShow (false);

			livesManager.anim.enabled = true;
			livesManager.anim.Play("BuyHelps",0,0f);

			instance.livesManager.GetComponent<Button>().interactable = false;
			instance.shop.diamonds.GetComponent<Button>().interactable = false;
			StartCoroutine(ActivarPause());
		} else {
			Shop();
		}
	}

	public virtual IEnumerator ActivarPause()
	{
		yield return new WaitForSeconds(1.2f);
		// Assigning Helps to itself stores the same count but raises OnHelpsChanged, so listeners
		// redraw after the animation.
		Helps = Helps;
		helpManager.GetComponent<Animator>().enabled = true;
		helpManager.GetComponent<Animator>().Play("punchHelp",0,0f);
		livesManager.anim.enabled = false;
		shop.InstantShow (true);
		popupPause.InstantShow (true);

		instance.livesManager.GetComponent<Button>().interactable = true;
		instance.shop.diamonds.GetComponent<Button>().interactable = true;
	}

	public void _PurchaseDiamonds(int number)
	{
		// Subscribes to the purchase result before starting the request; amounts other than 10, 25
		// or 50 do nothing.
		switch (number) {
		case 10:
			Analytics.CustomEvent("TryToPurchase10HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsTen ();
			break;
		case 25:
			Analytics.CustomEvent("TryToPurchase25HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsTwentyfive ();
			break;
		case 50:
			Analytics.CustomEvent("TryToPurchase50HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsFifty ();
			break;
		}
	}

	public void _PurchasePremium()
	{
		PurchaseManager.OnPurchased += OnPurchased;
		PurchaseManager.instance.PurchasePremium ();
	}
	void OnPurchased(bool success, string item)
	{
		// Unsubscribes on the first result, so each request is handled once. A premium purchase
		// enables retry and reinitialises lives, while diamond packs play the gain animation.
		PurchaseManager.OnPurchased -= OnPurchased;
		if (success) {
			switch (item) {
			case "version_premium":
				EnableRetry();
				livesManager.Initialize();
				break;
			case "diamonds_ten":
				StartCoroutine(BeginDiamondsAnimation(10));
				break;
			case "diamonds_twentyfive":
				StartCoroutine(BeginDiamondsAnimation(25));
				break;
			case "diamonds_fifty":
				StartCoroutine(BeginDiamondsAnimation(50));
				break;
			}
		}
	}

	/// <summary>
	/// Plays the gain animation with the buttons locked. The "+N" label appears only for more than
	/// one diamond, so the single-diamond video reward skips it. OnDiamondsChanged is raised at the
	/// end, so the counter updates after the animation.
	/// </summary>
	public IEnumerator BeginDiamondsAnimation(int diamonds)
	{
		instance.livesManager.GetComponent<Button>().interactable = false;
		instance.shop.diamonds.GetComponent<Button>().interactable = false;
		OnAnimationBegin ();
		SoundManager.instance.PlaySound (2);
		livesManager.anim.enabled = true;
		livesManager.anim.Play("GetDiamonds",0,0f);
		yield return new WaitForSeconds(1.1f);

		if (diamonds > 1) {
			shop.diamonds.moreThanOne.text = "+" + diamonds;
			livesManager.anim.Play("MoreThanOne",0,0f);
		}
		yield return new WaitForSeconds(0.4f);
		shop.diamonds.GetComponent<Animator>().enabled = true;
		shop.diamonds.GetComponent<Animator>().Play("punchDiamond",0,0f);
		OnDiamondsChanged ();

		instance.livesManager.GetComponent<Button>().interactable = true;
		instance.shop.diamonds.GetComponent<Button>().interactable = true;
		OnAnimationEnd ();
	}

	public void _ShareFB()
	{
		SoundManager.instance.PlaySound (1);
		FBManager.OnPostCompleted += OnPostFB;
		FBManager.instance.Init ();
	}

	public void OnPostFB(bool b)
	{
		FBManager.OnPostCompleted -= OnPostFB;
		if (b) {
			// Assigning Diamonds to itself saves the unchanged count and raises OnDiamondsChanged
			// before OnPosted.
			Diamonds = Diamonds;
			OnPosted ();
		}
	}

	public void _ShareTW()
	{
		SoundManager.instance.PlaySound (1);
		TwitterManager.OnPostCompleted += OnPostTW;
		TwitterManager.instance.Init ();
	}

	public void OnPostTW(bool b)
	{
		TwitterManager.OnPostCompleted -= OnPostTW;
		if (b) {
			Diamonds = Diamonds;
			OnPosted ();
		}
	}

	/// <summary>
	/// Fades out, waits briefly for the fade, then loads the scene. A request for "Map" becomes
	/// "Pieces" when SaveNextLevel has flagged a piece animation.
	/// </summary>
	public virtual IEnumerator ChangeSceneCoroutine(string scene){
		fade.FadeOut();
		yield return new WaitForSeconds(0.1333336f);
		if(scene == "Map" && showPieceAnimation)
		{
			SceneManager.LoadScene("Pieces");
		}else{
			SceneManager.LoadScene (scene);
		}
	}

	public void WatchVideoCallBack()
	{
		StartCoroutine (BeginDiamondsAnimation(1));
	}

	void EnableRetry()
	{
		buttonWatchVideo.SetActive (false);
		buttonInApp.SetActive (false);
		popupLose.EnableButton ();
	}

	/// <summary>
	/// Hides the video and purchase buttons, enables retry on the lose popup, refills lives if none
	/// remain and reinitialises LivesManager.
	/// </summary>
	public void CountDownFinished()
	{
		EnableRetry();
		if (Lives <= 0) {
			Lives = LivesManager.MAXLIVES;
		}
		livesManager.Initialize ();
	}
}
