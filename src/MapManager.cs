/*
 * Runs the level-select map: it reads progress from PlayerPrefs, colours every platform on the
 * normal and chaos maps, places the cameras and the player, and turns taps on platforms into level
 * popups. Update records the platform under a press in hit and lastHit, and ShowPopUpLevel turns a
 * matching release into levelSelected. SkipLevel, GetStars, RefreshPopUps and GoToLevel then act
 * on that value, so a platform must be chosen before they run. Purchases of lives, stars, hints
 * and skips spend diamonds and play timed coroutine animations. Keys with the "_Chaos" suffix hold
 * the chaos world's separate progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class MapManager : MonoBehaviour 
{
	/// <summary>
	/// DrawPlatforms draws platforms "1" to MAXLEVEL - 1 (96). Reaching Level 97 unlocks chaos
	/// through CanChaos, and DrawPlayer maps a currentLevel of "97" onto platform "96".
	/// </summary>
	public const int MAXLEVEL = 97;
	/// <summary>
	/// SaveNextLevel strips this prefix and parses the rest as the sub-level, so "11_fb_3" gives 3.
	/// The leading number matches the main level after which DrawSpecialPlatforms unlocks the
	/// branch.
	/// </summary>
	public const string PREFFB = "11_fb_";
	public const string PREFSTAR = "6_star_";
	public const string PREFTW = "61_tw_";

	/// <summary>
	/// Sub-level counts per branch. DrawSpecialPlatforms looks up one platform per index, and
	/// SaveNextLevel stops advancing inside a branch once it reaches this count.
	/// </summary>
	public const int MAXFBLEVEL = 5;
	public const int MAXSTARLEVEL = 2;
	public const int MAXTWLEVEL = 5;

	/// <summary>
	/// The first clear of one of these main levels sets PieceManager.currentPiece from 0 to 4, and
	/// FinishSkipAnimation then loads the Pieces scene.
	/// </summary>
	public const int MAXLEVEL1 = 30;
	public const int MAXLEVEL2 = 50;
	public const int MAXLEVEL3 = 65;
	public const int MAXLEVEL4 = 75;
	public const int MAXLEVEL5 = 95;



	/// <summary>
	/// Multiplier on the finger's drag delta when pushing the camera rigidbody.
	/// </summary>
	public float camSpeed = 5;

	public GameObject canvas;
	public PopUpLevel popupLevel;
	public PopUpLastLevel popupLastLevel;
	public PopUpFacebook popupFacebook;
	public PopUpHelp popupHelp;
	public PopUpCredits popupCredits;

	public StarsManager stars;

	public ShopManager shop;

	public Fade fade;

	public LivesManager livesManager;
	public DiamondsManager diamondsManager;

	public Transform levels;
	public Transform levelsChaos;
	public Transform player;
	public Transform cam;
	public Transform camChaos;

	public Camera cameraNormal;
	public Camera cameraChaos;

	public GameObject chaosWorld;
	public Button chaosButton;
	public WorldManager worldManager;

	public Animator metatronAnim;

	public static MapManager instance;
	/// <summary>
	/// Set in Awake with a 20% chance and cleared by _WatchVideo.
	/// </summary>
	public bool diaRandom = false; 

	public GameObject FlechaInicio;
	public Ayuda help;

	/// <summary>
	/// Name of the last tapped platform. GoToLevel also loads it as a scene name, so it is
	/// overwritten with "Title" or "Pieces" for those loads.
	/// </summary>
	string levelSelected;
	/// <summary>
	/// Filled by the raycasts in Update and read by ShowPopUpLevel, which uses the hit from the
	/// release raycast.
	/// </summary>
	RaycastHit hit;

	/// <summary>
	/// Platform hit on the press. A release opens a popup only if it hits this same transform, and
	/// every new press resets it.
	/// </summary>
	Transform lastHit;

	/// <summary>
	/// Name of the platform the player stands on, such as "12" or "11_fb_2"; the chaos copy tracks
	/// the chaos map.
	/// </summary>
	string currentLevel;
	string currentLevelChaos;

	public int level;
	public bool tiendaOn = false;
	int levelChaos;
	/// <summary>
	/// Set by SaveNextLevel on a piece level; FinishSkipAnimation reads it to choose the Pieces
	/// scene over redrawing the map.
	/// </summary>
	bool showPieceAnimation;


	/// <summary>
	/// These start as empty lambdas, so they can be invoked without null checks; listeners attach
	/// with +=.
	/// </summary>
	public Action OnAnimationBegin = ()=>{};
	public Action OnAnimationEnd = ()=>{};
	public Action OnGiveLiveAnimationBegin = ()=>{};
	public Action OnGiveLiveAnimationEnd = ()=>{};

	Vector3 point;
	/// <summary>
	/// True while SaveNextLevel handles an fb, star or tw platform, which skips its final generic
	/// currentLevel write.
	/// </summary>
	bool special = true;
	/// <summary>
	/// CheckPlayedBefore runs first: a player past level 4 gets UsadoAyudas = 1, which skips the
	/// refund in CheckGastadoAyudas and also qualifies for the random diamond roll below.
	/// </summary>
	void Awake()
	{
		instance = this;
		CheckPlayedBefore();
		CheckGastadoVidas();
		CheckGastadoAyudas();
		if(PlayerPrefs.GetInt("GastadoVidas", 0) != 0 || PlayerPrefs.GetInt("UsadoAyudas", 0) != 0)
		{
			// Range with ints excludes the upper bound, so rand is 0..99 and rand < 20 hits 20 of
			// 100 values.
			int rand = UnityEngine.Random.Range(0, 100);
			if (rand < 20)
			{
				diaRandom = true;
				popupLevel.getDiamond.SetActive(true);
			}
		}
		// While ChaosCinematic is still 0, every map load with chaos active goes to Map_Transition
		// instead.
		if (ChaosActive && PlayerPrefs.GetInt("ChaosCinematic", 0) == 0)
		{
			SceneManager.LoadScene("Map_Transition");
		}
	}

	void CheckPlayedBefore()
	{
		if (PlayerPrefs.GetInt("Level", 1) > 4)
		{
			PlayerPrefs.SetInt("UsadoAyudas", 1);
			PlayerPrefs.Save();
		}
	}

	void CheckGastadoAyudas()
	{
		if (PlayerPrefs.GetInt("DadoDiamantes", 0) == 1 && PlayerPrefs.GetInt("UsadoAyudas", 0) == 0)
		{
			// Stored hints for key 4. Example: 1 stored plus PurchaseManager.Hints of 1 gives 3 -
			// 1 - 1 = 1 diamond taken. If the two exceed 3, the result is negative and the
			// subtraction adds diamonds.
			int hints = PlayerPrefs.GetInt("ayuda_" + 4, 0);

			int ayudasPagadas = 3 - hints - PurchaseManager.Hints;
			PurchaseManager.Hints = 0;
			help.Refresh();
			PurchaseManager.Diamonds -= ayudasPagadas;

			PlayerPrefs.SetInt("ayuda_" + 4, 0);
			PlayerPrefs.SetInt("DadoDiamantes", 0);
			PlayerPrefs.Save();
		}
	}

	void CheckGastadoVidas()
	{
		// Takes 3 diamonds once, then clears the flag so a later load does not repeat the charge.
		if (PlayerPrefs.GetInt("GastadoVidasDiamantes", 0) == 1 && PlayerPrefs.GetInt("GastadoVidas", 0) == 0)
		{
			PurchaseManager.Diamonds -= 3;
			PlayerPrefs.SetInt("GastadoVidasDiamantes", 0);
			PlayerPrefs.Save();
		}
	}

	void CheckDiamonds()
	{
		// Grants 2 free diamonds once per flag and plays the animation with "+2".
		if (PlayerPrefs.GetInt ("MapDiamondFree", 0) == 1) {
			PurchaseManager.Diamonds += 2;
			PlayerPrefs.SetInt ("MapDiamondFree", 0);
			PlayerPrefs.Save ();
			ShowAnimation (2);
		}
	}
	void ShowAnimation(int nDiamonds)
	{
		StartCoroutine (BeginDiamondsAnimation (nDiamonds));
	}
	// Use this for initialization
	void Start () 
	{
		// Start runs after every Awake, so instance, the corrections and the diamond roll are
		// already done when the managers and the map are set up.
		CheckDiamonds();
		livesManager.Initialize();
		diamondsManager.Initialize();
		Initialize ();
	}

	/// <summary>
	/// Re-reads progress from PlayerPrefs and redraws everything; FinishSkipAnimation calls it
	/// again after a skip. currentLevel must be loaded before DrawPlatforms and DrawPlayer, which
	/// compare against it and look it up.
	/// </summary>
	public void Initialize()
	{
		chaosWorld.gameObject.SetActive(CanChaos);
		chaosButton.gameObject.SetActive(CanChaos);
		
		level = PlayerPrefs.GetInt("Level", 1);
		levelChaos = PlayerPrefs.GetInt("Level_Chaos", 1);
		
		currentLevel = PlayerPrefs.GetString("currentLevel", "1");
		currentLevelChaos = PlayerPrefs.GetString("currentLevel_Chaos", "1");

		stars.Refresh();
		
		if (level != 1) {
			FlechaInicio.SetActive (false);
		} else {
			FlechaInicio.SetActive (true);
		}

		DrawPlatforms ();
		DrawSpecialPlatforms ();
		DrawPlayer ();
		ShowMetatronPlatform();
	}

	public static bool CanChaos
	{
		get
		{
			// Reads the stored Level rather than the level field, so it also works from static
			// callers and in Awake.
			return PlayerPrefs.GetInt("Level", 1) >= MAXLEVEL;
		}
	}

	public static bool MetatronSeen
	{
		get
		{
			return PlayerPrefs.GetInt("Metatron", 0) == 1;
		}
		set
		{
			if (value)
				PlayerPrefs.SetInt("Metatron", 1);
			else
				PlayerPrefs.SetInt("Metatron", 0);
			PlayerPrefs.Save();
		}
	}

	public static bool ChaosActive
	{
		get
		{
			// Flipped by _SwitchChaos; it chooses which map, camera and "_Chaos" keys the rest of
			// the class uses.
			return PlayerPrefs.GetInt("ChaosActivated", 0) == 1;
		}
	}

	public static bool Fb
	{
		get
		{
			return PlayerPrefs.GetInt("fb", 0) == 1;
		}
	}
	
	public static bool Tw
	{
		get
		{
			return PlayerPrefs.GetInt("tw", 0) == 1;
		}
	}

	public static bool Star
	{
		get
		{
			return PlayerPrefs.GetInt("star", 0) == 1;
		}
	}

	void ShowMetatronPlatform()
	{
		// Level defaults to 0 here. At 96 or above, the first visit plays "fall" and marks it
		// seen; every later load plays "fallen".
		if (PlayerPrefs.GetInt("Level", 0) >= 96 && !MetatronSeen)
		{
			metatronAnim.SetTrigger("fall");
			MetatronSeen = true;
		}
		else
		if (MetatronSeen)
		{
			metatronAnim.SetTrigger("fallen");
		}
	}
	
	/// <summary>
	/// Sub-level i lights up when i &lt;= the stored branch level, the branch flag is set and the
	/// main level is past the branch's start (11, 6 or 61). Example: FBLevel 3, level 15 and Fb set
	/// light 11_fb_1 to 3 and leave 4 and 5 dark. The second argument marks the player's platform
	/// only on the active world.
	/// </summary>
	void DrawSpecialPlatforms()
	{
		for (int i = 1; i <= MAXFBLEVEL; i++)
		{
			string name = PREFFB + i.ToString();
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("FBLevel", 1) && level > 11 && Fb, (name == currentLevel) && !ChaosActive);

			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("FBLevel_Chaos", 1) && levelChaos > 11 && Fb, (name == currentLevelChaos) && ChaosActive);
			}
		}
		
		// A locked branch still shows its first platform once the main level passes 11, so it can
		// be tapped; ShowPopUpLevel then opens popupFacebook for it instead of a level popup.
		if (!Fb)
		{
			string name = PREFFB + "1";
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(level > 11, name == currentLevel && !ChaosActive);
			
			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(levelChaos > 11, name == currentLevelChaos && ChaosActive);
			}
		}
		
		for (int i = 1; i <= MAXSTARLEVEL; i++)
		{
			string name = PREFSTAR + i.ToString();
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("STARLevel", 1) && Star && level > 6, (name == currentLevel) && !ChaosActive);
			
			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("STARLevel_Chaos", 1) && Star && levelChaos > 6, (name == currentLevelChaos) && ChaosActive);
			}
		}

		if (!Star)
		{
			string name = PREFSTAR + "1";
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(level > 6, name == currentLevel && !ChaosActive);
			
			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(levelChaos > 6, name == currentLevelChaos && ChaosActive);
			}
		}

		for (int i = 1; i <= MAXTWLEVEL; i++)
		{
			string name = PREFTW + i.ToString();
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("TWLevel", 1) && Tw && level > 61, (name == currentLevel) && !ChaosActive);
			
			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(i <= PlayerPrefs.GetInt("TWLevel_Chaos", 1) && Tw && levelChaos > 61, (name == currentLevelChaos) && ChaosActive);
			}
		}
		
		if (!Tw)
		{
			string name = PREFTW + "1";
			levels.Find(name).GetComponent<LevelPlatform>().ChangeColor(level > 61, name == currentLevel && !ChaosActive);
			
			if (CanChaos)
			{
				levelsChaos.Find(name).GetComponent<LevelPlatform>().ChangeColor(levelChaos > 61, name == currentLevelChaos && ChaosActive);
			}
		}
	}

	void DrawPlatforms()
	{
		int i = 1;

		// The chaos highlighter is off while platforms are recoloured and comes back one frame
		// later in HighliterPro.
		levelsChaos.GetComponent<CSHighlighterController>().Enabled(false);

		for (; i <= MAXLEVEL - 1 ; i++)
		{
			// Platform i is unlocked when i <= level. Example: level 12 lights 1 to 12 and marks
			// currentLevel as the player's spot unless chaos is active.
			levels.Find(i.ToString()).GetComponent<LevelPlatform>().ChangeColor(i <= level, i.ToString() == currentLevel && !ChaosActive);
			if (CanChaos)
			{
				levelsChaos.Find(i.ToString()).GetComponent<LevelPlatform>().ChangeColor(i <= levelChaos, i.ToString() == currentLevelChaos && ChaosActive);
			}
		}

		StartCoroutine(HighliterPro());
	}

	public IEnumerator HighliterPro()
	{
		// Waits one frame so the colour changes above are applied before the highlighter is
		// enabled.
		yield return null;
		levelsChaos.GetComponent<CSHighlighterController>().Enabled(true);
	}

	public void DrawPlayer()
	{
		// DrawPlatforms creates no platform for MAXLEVEL, so a currentLevel of "97" reuses
		// platform 96's camera and player spot.
		if (currentLevel == MAXLEVEL.ToString())
		{
			// Both cameras are placed whichever world is active, so switching worlds shows the
			// saved spot.
			cam.localPosition = levels.Find((MAXLEVEL - 1).ToString()).GetComponent<LevelInfo>().posCam;
		}
		else
		{
			cam.localPosition = levels.Find(currentLevel).GetComponent<LevelInfo>().posCam;
		}
	
		if (currentLevelChaos == MAXLEVEL.ToString())
		{
			camChaos.localPosition = levelsChaos.Find((MAXLEVEL - 1).ToString()).GetComponent<LevelInfo>().posCam;
		}
		else
		{
			camChaos.localPosition = levelsChaos.Find(currentLevelChaos).GetComponent<LevelInfo>().posCam;
		}

		if (ChaosActive)
		{
			if (currentLevelChaos == MAXLEVEL.ToString())
			{
				player.transform.parent = levelsChaos.Find((MAXLEVEL - 1).ToString());
			}
			else
			{
				player.transform.parent = levelsChaos.Find(currentLevelChaos);
			}
		}
		else
		{
			if (currentLevel == MAXLEVEL.ToString())
			{
				player.transform.parent = levels.Find((MAXLEVEL - 1).ToString());
			}
			else
			{
				player.transform.parent = levels.Find(currentLevel);
			}
		}

		// The player is briefly parented to the platform so this local offset puts it 21.5 units
		// above it. Unparenting keeps that world position before the "Fall" tween drops it.
		player.transform.localPosition = new Vector3 (0, 21.5f, 0);
		player.transform.parent = null;

		iTweenEvent.GetEvent (player.gameObject, "Fall").Play ();
	}

	/// <summary>
	/// Returns false when any active UI element tagged Settings or BlockRaycast is under the
	/// pointer, so taps on those panels do not reach the 3D map.
	/// </summary>
	bool CheckRaycast()
	{
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = Input.mousePosition;
		
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, raycastResults);
		
		return !raycastResults.Exists(x => x.gameObject.activeInHierarchy && (x.gameObject.tag == "Settings" || x.gameObject.tag == "BlockRaycast"));
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			lastHit = null;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
			SceneManager.LoadScene("Title");

		// All map input is ignored while worldManager is switching worlds.
		if (!worldManager.switching)
		{
			if (ChaosActive)
			{
				// A press counts only when the camera moves slower than 1 unit/s, no popup or shop
				// is active, the physics ray hits something and the UI does not block it. This
				// keeps a flick from selecting a platform.
				if (Input.GetMouseButtonDown(0) && camChaos.GetComponent<Rigidbody>().velocity.magnitude < 1 && !popupLevel.isActiveAndEnabled
				    && !popupFacebook.isActiveAndEnabled
				    && !popupHelp.isActiveAndEnabled
				    && !popupLastLevel.isActiveAndEnabled
				    && !popupCredits.isActiveAndEnabled
				    && !shop.isActiveAndEnabled
				    && Physics.Raycast(cameraChaos.ScreenPointToRay(Input.mousePosition), out hit)
				    && CheckRaycast())
				{
					lastHit = hit.transform;
				}
				
				// The release must hit the same transform as the press, so a drag from one
				// platform to another opens nothing.
				if (Input.GetMouseButtonUp(0) && camChaos.GetComponent<Rigidbody>().velocity.magnitude < 1 && !popupLevel.isActiveAndEnabled
				    && !popupFacebook.isActiveAndEnabled
				    && !popupHelp.isActiveAndEnabled
				    && !popupLastLevel.isActiveAndEnabled
				    && !popupCredits.isActiveAndEnabled
				    && !shop.isActiveAndEnabled
				    && Physics.Raycast(cameraChaos.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == lastHit
				    && CheckRaycast())
				{
					ShowPopUpLevel();
				}
				
				// A one-finger drag pushes the camera against the finger's motion in local axes,
				// scaled by camSpeed.
				if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved && !popupLevel.isActiveAndEnabled && !popupLastLevel.isActiveAndEnabled && !shop.isActiveAndEnabled)
				{
					camChaos.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(-Input.touches[0].deltaPosition.x, -Input.touches[0].deltaPosition.y, 0) * camSpeed);
				}
				
				// && binds tighter than ||, so each side checks for a missing joint. Outside x
				// 0..260 a spring of 20 is added; it is removed once x is back in range. Example:
				// x = -5 with no joint adds one.
				if (camChaos.localPosition.x < 0 && camChaos.GetComponent<SpringJoint>() == null || camChaos.localPosition.x > 260 && camChaos.GetComponent<SpringJoint>() == null)
				{
					camChaos.gameObject.AddComponent<SpringJoint>();
					camChaos.GetComponent<SpringJoint>().spring = 20;
				}
				
				else if (camChaos.localPosition.x >= 0 && camChaos.GetComponent<SpringJoint>())
				{
					if (camChaos.localPosition.x <= 260)
					{
						Destroy(camChaos.GetComponent<SpringJoint>());
					}
				}
			}
			else
			{
				if (Input.GetMouseButtonDown(0) && cam.GetComponent<Rigidbody>().velocity.magnitude < 1 && !popupLevel.isActiveAndEnabled
				    && !popupFacebook.isActiveAndEnabled
				    && !popupHelp.isActiveAndEnabled
				    && !popupLastLevel.isActiveAndEnabled
				    && !popupCredits.isActiveAndEnabled
				    && !shop.isActiveAndEnabled
				    && Physics.Raycast(cameraNormal.ScreenPointToRay(Input.mousePosition), out hit)
				    && CheckRaycast())
				{
					lastHit = hit.transform;
				}
				
				if (Input.GetMouseButtonUp(0) && cam.GetComponent<Rigidbody>().velocity.magnitude < 1 && !popupLevel.isActiveAndEnabled
				    && !popupFacebook.isActiveAndEnabled
				    && !popupHelp.isActiveAndEnabled
				    && !popupLastLevel.isActiveAndEnabled
				    && !popupCredits.isActiveAndEnabled
				    && !shop.isActiveAndEnabled
				    && Physics.Raycast(cameraNormal.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == lastHit
				    && CheckRaycast())
				{
					ShowPopUpLevel();
				}
				
				// On the normal map, dragging and the bounds spring apply only after level 1, so a
				// new player's camera stays put.
				if (level > 1)
				{
					if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved && !popupLevel.isActiveAndEnabled && !popupLastLevel.isActiveAndEnabled && !shop.isActiveAndEnabled)
					{
						cam.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(-Input.touches[0].deltaPosition.x, -Input.touches[0].deltaPosition.y, 0) * camSpeed);
					}
					
					if (cam.localPosition.x < 0 && cam.GetComponent<SpringJoint>() == null || cam.localPosition.x > 260 && cam.GetComponent<SpringJoint>() == null)
					{
						cam.gameObject.AddComponent<SpringJoint>();
						cam.GetComponent<SpringJoint>().spring = 20;
					}
					
					else if (cam.localPosition.x >= 0 && cam.GetComponent<SpringJoint>())
					{
						if (cam.localPosition.x <= 260)
						{
							Destroy(cam.GetComponent<SpringJoint>());
						}
					}
				}
			}
		}
	}

	public void ShowPopUpLevel()
	{
		string name = string.Empty;
		
		if (ChaosActive)
		{
			name = "_Chaos";
		}
		
		// Uses the hit from Update's release raycast, so this is the platform the player lifted
		// off.
		levelSelected = hit.transform.name;

		if (levelSelected.Contains("fb") && PlayerPrefs.GetInt("fb", 0) == 0) // 11_fb_1
		{
			popupFacebook.Show(true, "fb");
		}
		else if (levelSelected.Contains("tw") && PlayerPrefs.GetInt("tw", 0) == 0) // 61_tw_1
		{
			popupFacebook.Show(true, "tw");
		}
		else if (levelSelected.Contains("star") && PlayerPrefs.GetInt("star", 0) == 0) // 6_star_1
		{
			popupFacebook.Show(true, "star");
		}
		else
		{
			// On the chaos map, platform "96" opens the last-level popup, which gets no time or
			// stars.
			if (levelSelected == "96" && ChaosActive)
			{
				popupLastLevel.Show(true, levelSelected, livesManager.currentLives > 0);
			}
			else
			{
				// The star score key carries the world suffix, such as "ScoreLevel12_Chaos", and
				// defaults to 0 for an unplayed level.
				int time = hit.transform.GetComponent<LevelInfo>().time;
				int stars = PlayerPrefs.GetInt("ScoreLevel" + levelSelected + name, 0);
				popupLevel.Show(true, levelSelected, time, stars, livesManager.currentLives > 0);
			}
		}
	}

	/// <summary>
	/// Re-reads lives before re-enabling the play button; called after a video reward and when the
	/// countdown ends.
	/// </summary>
	public void EnablePopUpButton()
	{
		livesManager.Initialize();
		popupLevel.ButtonEnabled(true);
	}

	public void _PlayLevel()
	{
		SoundManager.instance.PlaySound(1);
		// GoToLevel loads the scene named by levelSelected, so platform names must match scene
		// names.
		StartCoroutine("GoToLevel");
	}

	public void _BackToTitle()
	{
		levelSelected = "Title";
		StartCoroutine("GoToLevel");
	}

	public void _WatchVideo()
	{
		popupLevel.getDiamond.SetActive(false);
		diaRandom = false;
		AdsManager.instance.ShowRewardedAd(gameObject);
	}

	/// <summary>
	/// Works only below MAXLIVES. It costs 1 diamond and resets gameOverTimes, then FinishLives
	/// refills lives after 1.2 s. With no diamonds it opens the shop.
	/// </summary>
	public void _BuyLives()
	{
		SoundManager.instance.PlaySound(1);
		if (livesManager.currentLives < LivesManager.MAXLIVES)
		{
			if (diamondsManager.currentDiamonds > 0)
			{
				Analytics.CustomEvent("Buying lifes", new Dictionary<string, object>
				                      {
					{ "ActualLevel", currentLevel },
				});
				diamondsManager.AddDiamonds(-1);
				PlayerPrefs.SetInt("gameOverTimes", 0);
				PlayerPrefs.Save();
				diamondsManager.GetComponent<Animator>().enabled = true;
				diamondsManager.GetComponent<Animator>().Play("punchDiamond", 0, 0);

				SoundManager.instance.PlaySound(3);

				livesManager.anim.enabled = true;
				livesManager.anim.Play("BuyLives");
				OnGiveLiveAnimationBegin();
				StartCoroutine(FinishLives());
			}
			else
			{
				shop.Show(true);
			}
		}
	}

	public IEnumerator FinishLives()
	{
		yield return new WaitForSeconds(1.2f);
		livesManager.GetComponent<Animator>().enabled = true;
		livesManager.GetComponent<Animator>().Play("punchDiamond", 0, 0);
		// Lives are filled to the maximum, so the refill countdown is cancelled and the popup
		// redrawn with lives available.
		livesManager.AddLives(LivesManager.MAXLIVES);
		CountDownDaemon.instance.CancelCountDown();
		RefreshPopUps();
		livesManager.anim.enabled = false;
		OnGiveLiveAnimationEnd();
	}

	public void SkipLevel()
	{
		SoundManager.instance.PlaySound(1);
		// Needs at least 2 diamonds. It charges 2, stores a one-star score and advances progress;
		// the UI continues in FinishSkipAnimation.
		if (diamondsManager.currentDiamonds > 1)
		{
			string name = string.Empty;

			if (ChaosActive)
			{
				name = "_Chaos";
			}

			diamondsManager.AddDiamonds(-2);
			PlayerPrefs.SetInt("ScoreLevel" + levelSelected + name, 1);
			PlayerPrefs.Save();
			popupLevel.GiveOneStar();
			SaveNextLevel(levelSelected);

			Analytics.CustomEvent("Skipped Level", new Dictionary<string, object>
			                      {
				{ "Level", levelSelected },
			});
		}
		else
		{
			shop.Show(true);
		}
	}

	/// <summary>
	/// Both branch and main names must be numeric after the prefix, or int.Parse throws. Example:
	/// "11_fb_2" sets FBLevel to 3 and currentLevel to "11_fb_3"; "11_fb_5" sends currentLevel back
	/// to the stored main Level.
	/// </summary>
	public void SaveNextLevel(string levelSelected)
	{
		string name = string.Empty;
		special = true;

		if (ChaosActive)
		{
			name = "_Chaos";
		}


		
		if (levelSelected.Contains("fb")) // 11_fb  >  11_fb_1
		{
			string fbName = levelSelected.Replace(PREFFB, string.Empty);
			int nivel = int.Parse(fbName);
			if (nivel < MAXFBLEVEL)
			{
				PlayerPrefs.SetInt("FBLevel" + name, nivel + 1);
				PlayerPrefs.SetString("currentLevel" + name, PREFFB + (nivel + 1));
			}
			else
			{
				PlayerPrefs.SetString("currentLevel" + name, PlayerPrefs.GetInt("Level" + name, 1).ToString());
			}
		}
		else if (levelSelected.Contains("star")) // 6_star  >  6_star_1
		{
			string starName = levelSelected.Replace(PREFSTAR, string.Empty);
			int nivel = int.Parse(starName);
			if (nivel < MAXSTARLEVEL)
			{
				PlayerPrefs.SetInt("STARLevel" + name, nivel + 1);
				PlayerPrefs.SetString("currentLevel" + name, PREFSTAR + (nivel + 1));
			}
			else
			{
				PlayerPrefs.SetString("currentLevel" + name, PlayerPrefs.GetInt("Level" + name, 1).ToString());
			}
		}
		else if (levelSelected.Contains("tw")) // 61_tw  >  61_tw_1
		{
			string twName = levelSelected.Replace(PREFTW, string.Empty);
			int nivel = int.Parse(twName);
			if (nivel < MAXTWLEVEL)
			{
				PlayerPrefs.SetInt("TWLevel" + name, nivel + 1);
				PlayerPrefs.SetString("currentLevel" + name, PREFTW + (nivel + 1));
			}
			else
			{
				PlayerPrefs.SetString("currentLevel" + name, PlayerPrefs.GetInt("Level" + name, 1).ToString());
			}
		}
		else
		{
			special = false;
			// Level advances only when the cleared level is the highest reached, so replaying
			// older levels leaves progress alone. Example: Level 30 and "30" set piece 0, make
			// Level 31 and currentLevel "31".
			if (int.Parse(levelSelected) >= PlayerPrefs.GetInt("Level" + name, 1))
			{
				if (levelSelected == MAXLEVEL1.ToString())
				{
					PieceManager.currentPiece = 0;
					showPieceAnimation = true;
				}
				else if (levelSelected == MAXLEVEL2.ToString())
				{
					PieceManager.currentPiece = 1;
					showPieceAnimation = true;
				}
				else if (levelSelected == MAXLEVEL3.ToString())
				{
					PieceManager.currentPiece = 2;
					showPieceAnimation = true;
				}
				else if (levelSelected == MAXLEVEL4.ToString())
				{
					PieceManager.currentPiece = 3;
					showPieceAnimation = true;
				}
				else if (levelSelected == MAXLEVEL5.ToString())
				{
					PieceManager.currentPiece = 4;
					showPieceAnimation = true;
				}
				PlayerPrefs.SetInt("Level" + name, PlayerPrefs.GetInt("Level" + name, 1) + 1);
			}

			if (showPieceAnimation)
			{
				PlayerPrefs.SetString("currentLevel" + name, (int.Parse(levelSelected) + 1).ToString());
				PlayerPrefs.Save();
			}
		}

		// Only a main level without a piece reaches this, and it also refreshes the cached
		// currentLevel fields. Branch results are picked up when Initialize reloads them.
		if (!showPieceAnimation && !special)
		{
			PlayerPrefs.SetString("currentLevel" + name, (int.Parse(levelSelected) + 1).ToString());
			PlayerPrefs.Save();
			currentLevel = PlayerPrefs.GetString("currentLevel", "1");
			currentLevelChaos = PlayerPrefs.GetString("currentLevel_Chaos", "1");
		}
	}

	public void FinishStarsAnimation()
	{
		// Re-enables the buy-stars button that stays unusable while its animation runs.
		instance.popupLevel.get3stars.GetComponent<Button>().interactable = true;
		RefreshPopUps();
	}

	public void FinishSkipAnimation()
	{
		// After a piece level, the map goes to the Pieces scene; otherwise the popup closes and
		// Initialize redraws the map with the new progress.
		if (showPieceAnimation)
		{
			levelSelected = "Pieces";
			StartCoroutine(GoToPieces());
		}
		else
		{
			instance.popupLevel.skiplevel.GetComponent<Button>().interactable = true;
			RefreshPopUps();
			popupLevel.Show(false);
			Initialize();
		}
	}

	public void GetStars()
	{
		SoundManager.instance.PlaySound(1);
		if (diamondsManager.currentDiamonds > 0)
		{
			Analytics.CustomEvent("Buying Stars", new Dictionary<string, object>
			                      {
				{ "Level", levelSelected },
			});
			
			string name = string.Empty;
			
			if (ChaosActive)
			{
				name = "_Chaos";
			}
			// A missing score defaults to 1 here, so it counts as one star. Example: a stored 1
			// gives 3 - 1 = 2 stars to animate; the score is then set to 3 for 1 diamond.
			int starsToGive = 3 - PlayerPrefs.GetInt("ScoreLevel" + levelSelected + name, 1);
			PlayerPrefs.SetInt("ScoreLevel" + levelSelected + name, 3);
			PlayerPrefs.Save();
			
			if (ChaosActive)
			{
				levelsChaos.Find(levelSelected).GetComponent<LevelPlatform>().ChangeColor(true, levelSelected == currentLevelChaos);
			}
			else
			{
				levels.Find(levelSelected).GetComponent<LevelPlatform>().ChangeColor(true, levelSelected == currentLevel);
			}
			
			StartCoroutine(popupLevel.Give3Stars(starsToGive));
			diamondsManager.AddDiamonds(-1);
			stars.Refresh();
		}
		else
		{
			shop.Show(true);
		}
	}

	public void RefreshPopUps()
	{
		shop.Refresh();

		string name = string.Empty;
		
		if (ChaosActive)
		{
			name = "_Chaos";
		}

		// Skipped until a platform has been tapped; time is passed as 0 because only stars and
		// lives change here.
		if (levelSelected != null)
			popupLevel.Refresh(true, levelSelected, 0, PlayerPrefs.GetInt("ScoreLevel" + levelSelected + name, 0), livesManager.currentLives > 0);
	}

	/// <summary>
	/// Costs 1 diamond for one hint; with no diamonds nothing happens. The shop is hidden during
	/// the animation, and ActivarPause shows it again after 1.2 s.
	/// </summary>
	public void _BuyHelp()
	{
		if (diamondsManager.currentDiamonds > 0)
		{
			Analytics.CustomEvent("Buying Help", new Dictionary<string, object>());
			PurchaseManager.Hints++;
			diamondsManager.AddDiamonds(-1);
			RefreshPopUps();
			shop.InstantShow(false);
			livesManager.anim.enabled = true;
			diamondsManager.GetComponent<Animator>().enabled = true;
			diamondsManager.GetComponent<Animator>().Play("punchDiamond", 0, 0);
			livesManager.anim.Play("BuyHelps", 0, 0);

			StartCoroutine(ActivarPause());
		}
	}

	public IEnumerator ActivarPause()
	{
		
		SoundManager.instance.PlaySound(3);
		yield return new WaitForSeconds(1.2f);
		help.GetComponent<Animator>().enabled = true;
		help.GetComponent<Animator>().Play("punchHelp", 0, 0);
		livesManager.anim.enabled = false;
		shop.InstantShow(true);
		help.Refresh();
	}

	public void _Help() 
	{
		popupHelp.Show(true);
	}

	public void _Credits()
	{
		popupCredits.Show(true);
	}

	public void _RestorePurchases()
	{
		// OnRestored removes itself when called, so each request's handler runs once.
		PurchaseManager.OnRestored += OnRestored;
		PurchaseManager.instance.RestorePurchases();
	}

	public void _SwitchChaos()
	{
		// The flag is saved before SwitchWorlds, so ChaosActive already reports the new world; the
		// button is hidden either way.
		if (PlayerPrefs.GetInt("ChaosActivated", 0) == 1)
		{
			PlayerPrefs.SetInt("ChaosActivated", 0);
			PlayerPrefs.Save();
			worldManager.SwitchWorlds();
			chaosButton.gameObject.SetActive(false);
		}
		else
		{
			PlayerPrefs.SetInt("ChaosActivated", 1);
			PlayerPrefs.Save();
			worldManager.SwitchWorlds();
			chaosButton.gameObject.SetActive(false);
		}
	}

	public void _PurchasePremium()
	{
		Analytics.CustomEvent("TryToPurchaseFromMap", new Dictionary<string, object>
		                      {
			{ "currentLevel", level },
			{ "currentChaosLevel", levelChaos }
		});
		
		// Subscribes before the request so the result reaches OnPurchased, which then
		// unsubscribes.
		PurchaseManager.OnPurchased += OnPurchased;
		PurchaseManager.instance.PurchasePremium();
	}

	public void _PurchaseDiamonds(int number)
	{
		// Only 10, 25 and 50 are handled; any other number does nothing.
		switch (number)
		{
		case 10:
			Analytics.CustomEvent("TryToPurchase10HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsTen();
			break;
		case 25:
			Analytics.CustomEvent("TryToPurchase25HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsTwentyfive();
			break;
		case 50:
			Analytics.CustomEvent("TryToPurchase50HintsFromMap", new Dictionary<string, object>());
			PurchaseManager.OnPurchased += OnPurchased;
			PurchaseManager.instance.PurchaseDiamondsFifty();
			break;
		}
	}

	void OnPurchased(bool success, string item)
	{
		// Unsubscribes first, so a failed purchase only detaches the handler.
		PurchaseManager.OnPurchased -= OnPurchased;

		if (success)
		{
			switch (item)
			{
			case "version_premium":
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
	/// Timeline: GetDiamonds plays with a sound at 0 s; at 1.1 s amounts above 1 show "+N"; at 1.5
	/// s the counter punches and the popups and diamond display refresh. It animates only and adds
	/// no diamonds itself.
	/// </summary>
	public IEnumerator BeginDiamondsAnimation(int diamonds)
	{
		OnAnimationBegin();
		livesManager.anim.enabled = true;
		livesManager.anim.Play("GetDiamonds", 0, 0);
		SoundManager.instance.PlaySound(2);
		yield return new WaitForSeconds(1.1f);
		if (diamonds > 1)
		{
			Debug.Log("+" + diamonds);
			diamondsManager.moreThanOne.text = "+" + diamonds;
			livesManager.anim.Play("MoreThanOne", 0, 0);
		}
		yield return new WaitForSeconds(0.4f);
		diamondsManager.GetComponent<Animator>().enabled = true;
		diamondsManager.GetComponent<Animator>().Play("punchDiamond", 0, 0);
		RefreshPopUps();
		diamondsManager.Refresh();
		OnAnimationEnd();
	}

	void OnRestored(bool success)
	{
		PurchaseManager.OnRestored -= OnRestored;
		
		if (success && PurchaseManager.IsPremium)
		{
			livesManager.Initialize();
		}
	}

	IEnumerator GoToLevel()
	{
		fade.FadeOut();
		// Waits out the fade before swapping scenes.
		yield return new WaitForSeconds(0.1333336f);
		SceneManager.LoadScene(levelSelected);
	}

	IEnumerator GoToPieces()
	{
		fade.FadeOut();
		yield return new WaitForSeconds(0.1333336f);
		SceneManager.LoadScene("Pieces");
	}

	public void WatchVideoCallBack()
	{
		// An amount of 1 skips the "+N" label in BeginDiamondsAnimation.
		StartCoroutine(BeginDiamondsAnimation(1));
		EnablePopUpButton();
	}

	public void CountDownFinished()
	{
		if (livesManager.currentLives <= 0)
		{
			// With no lives left, the stored count is set straight to MAXLIVES; EnablePopUpButton
			// then reinitializes livesManager.
			PlayerPrefs.SetInt("Lives", LivesManager.MAXLIVES);
			PlayerPrefs.Save();
		}
		EnablePopUpButton();
	}
}
