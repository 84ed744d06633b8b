/*
 * Level pop-up on the map. Refresh sets the title and chooses which extra offers are visible
 * (lives, diamond, skip, three stars, awesome), based on play permission, stars and PlayerPrefs
 * flags. The Show overload adds sound, star glow and final overrides. While the pop-up is shown,
 * it listens to shop and MapManager animation events: it hides instantly while they run and
 * reappears afterwards. The reward coroutines give stars one second apart and then call back into
 * MapManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpLevel : PopUp
{
    public Text timeText;
    public Star[] stars;
    public Image play;
    public GameObject get20;
    public GameObject getDiamond;
    public GameObject skiplevel;
    public GameObject awesome;
    public GameObject get3stars;

	/// <summary>
	/// PopUp.Start is not called here, so the button styling is skipped, but preload still hides
	/// the object after one frame.
	/// </summary>
	public override void Start()
    {
        if (preload)
        {
            StartCoroutine(PreloadRoutine());
        }
	}

    public void Refresh (bool b, string level, int time, int stars, bool canPlay)
    {
        // In Chaos, the current-level check compares against the level plus _Chaos; for example,
        // level 5 matches only as 5_Chaos.
        string chaoslevel = string.Empty;
        if(MapManager.ChaosActive){
            chaoslevel = "_Chaos";
        }

        if (level.Contains("fb"))
        {
            title.text = level.Replace("11_fb_", "Facebook ");
        }
        else if (level.Contains("tw"))
        {
            title.text = level.Replace("61_tw_", "Twitter ");
        }
        else if (level.Contains("star"))
        {
            title.text = level.Replace("6_star_", "Rating ");
        }
        else
        {
            title.text = level;
        }
        if (!canPlay)
        {
            // With no diamonds after lives were spent, the diamond offer is forced visible and
            // get20 keeps its current visibility. Otherwise the diamond offer follows
            // MapManager.diaRandom, and get20 shows only when GastadoVidas is 1.
            if (PurchaseManager.Diamonds == 0 && PlayerPrefs.GetInt("GastadoVidas", 0) == 1)
            {
                getDiamond.SetActive(true);
                get20.GetComponentInChildren<Button>().interactable = true;
            }
            else
            {
                getDiamond.SetActive(MapManager.instance.diaRandom);
                get20.GetComponentInChildren<Button>().interactable = true;
                get20.SetActive(PlayerPrefs.GetInt("GastadoVidas", 0) == 1);
            }
            // For any level other than the current one, the star count picks one offer: 0 shows
            // skip, 3 shows awesome, and any other count shows get3stars. The current level shows
            // none of them.
            if (level != (MapManager.instance.level + chaoslevel))
            {
                if (stars == 0)
                {
                    skiplevel.SetActive(true);
                    get3stars.SetActive(false);
                    awesome.SetActive(false);
                }
                else if (stars == 3)
                {
                    skiplevel.SetActive(false);
                    get3stars.SetActive(false);
                    awesome.SetActive(true);
                }
                else
                {
                    skiplevel.SetActive(false);
                    get3stars.SetActive(true);
                    awesome.SetActive(false);
                }
            }
            else
            {
                skiplevel.SetActive(false);
                get3stars.SetActive(false);
                awesome.SetActive(false);
            }
        }
        else
        {
            if (stars == 0)
            {
                skiplevel.SetActive(true);
                get3stars.SetActive(false);
                awesome.SetActive(false);
            }
            else if (stars == 3)
            {
                skiplevel.SetActive(false);
                get3stars.SetActive(false);
                awesome.SetActive(true);
            }
            else
            {
                skiplevel.SetActive(false);
                get3stars.SetActive(true);
                awesome.SetActive(false);
            }

            get20.SetActive(false);
        }
        ButtonEnabled(canPlay);
    }

    public override void Show (bool b)
    {
        // Handlers are attached only while the pop-up is visible; Show(false) removes all six.
        if (b){
            MapManager.instance.shop.OnShopOpened += OnShopOpened;
            MapManager.instance.shop.OnShopClosed += OnShopClosed;
            MapManager.instance.OnGiveLiveAnimationBegin += OnGiveLiveAnimationBegin;
            MapManager.instance.OnGiveLiveAnimationEnd += OnGiveLiveAnimationEnd;
            MapManager.instance.OnAnimationBegin += OnGiveLiveAnimationBegin;
            MapManager.instance.OnAnimationEnd += OnGiveLiveAnimationEnd;
        }
        else
        {
            MapManager.instance.OnGiveLiveAnimationBegin -= OnGiveLiveAnimationBegin;
            MapManager.instance.OnGiveLiveAnimationEnd -= OnGiveLiveAnimationEnd;
            MapManager.instance.shop.OnShopOpened -= OnShopOpened;
            MapManager.instance.shop.OnShopClosed -= OnShopClosed;
            MapManager.instance.OnAnimationBegin -= OnGiveLiveAnimationBegin;
            MapManager.instance.OnAnimationEnd -= OnGiveLiveAnimationEnd;
        }

        base.Show(b);
    }

    public void Show(bool b, string level, int time, int stars, bool canPlay)
    {
        Refresh(b, level, time, stars, canPlay);
        // This calls the single-argument override, which wires or unwires the events before
        // toggling the object.
        Show(b);

        SoundManager.instance.PlaySound(1);

		if (b) {
			ShowStars (stars);
		}

        // Because && binds tighter than ||, level 96 hides skip in both modes, while levels 1 to 4
        // hide it only outside Chaos.
        if (level == "96" || !MapManager.ChaosActive && (level == "1" || level == "2" || level == "3" || level == "4"))
        {
            skiplevel.SetActive(false);
        }

        // These overrides run after Refresh and replace its choices; ButtonEnabled is then applied
        // again.
        if (PlayerPrefs.GetInt("GastadoVidas", 0) == 0 && PlayerPrefs.GetInt("UsadoAyudas", 0) == 0)
        {
            get3stars.SetActive(false);
        }

        ButtonEnabled(canPlay);
    }

    void OnShopOpened()
    {
        // The animation handlers are detached while the shop is open, so an animation ending then
        // does not reshow this pop-up; OnShopClosed reattaches them.
        MapManager.instance.OnGiveLiveAnimationBegin -= OnGiveLiveAnimationBegin;
        MapManager.instance.OnGiveLiveAnimationEnd -= OnGiveLiveAnimationEnd;
        MapManager.instance.OnAnimationBegin -= OnGiveLiveAnimationBegin;
        MapManager.instance.OnAnimationEnd -= OnGiveLiveAnimationEnd;
        InstantShow(false);
    }

    void OnShopClosed()
    {
        MapManager.instance.OnGiveLiveAnimationBegin += OnGiveLiveAnimationBegin;
        MapManager.instance.OnGiveLiveAnimationEnd += OnGiveLiveAnimationEnd;
        MapManager.instance.OnAnimationBegin += OnGiveLiveAnimationBegin;
        MapManager.instance.OnAnimationEnd += OnGiveLiveAnimationEnd;
        InstantShow(true);
    }

    void OnGiveLiveAnimationBegin()
    {
        InstantShow(false);
    }

    void OnGiveLiveAnimationEnd()
    {
        InstantShow(true);
    }

    public void ButtonEnabled(bool b)
    {
        if (b)
        {
            // Enabling also hides get20. Disabling fades play to alpha 100/255 and starts the
            // CountDownDaemon countdown in buttonText.
            get20.SetActive(false);
            button.interactable = true;
            play.color = new Color(1f, 1f, 1f, 1f);
            buttonText.enabled = false;
        }
        else
        {
            button.interactable = false;
            play.color = new Color(1f, 1f, 1f, 100.0f / 255.0f);
            buttonText.enabled = true;
            CountDownDaemon.instance.SetExternalText(buttonText);
            CountDownDaemon.instance.StartCountDown();
        }
    }

    public void NoShow()
    {
        // Plays the out clip without deactivating the GameObject.
        animator.Play("PopUp_OUT");
    }

    public void GiveOneStar()
    {
        // Skip reward: FinishAnimation locks the skip button and, one second later, calls
        // MapManager.FinishSkipAnimation.
        stars[0].Give();
        SoundManager.instance.PlaySound(6);
        StartCoroutine(FinishAnimation());
    }

    /// <summary>
    /// Must be run with StartCoroutine. A value of 2 gives star 1 and then star 2 over two seconds;
    /// any other value gives only star 2 over one second. FinishStarsAnimation is called after
    /// either case.
    /// </summary>
    public IEnumerator Give3Stars(int estrellasADar)
    {
        // This acts on MapManager's popupLevel reference, not on this instance's own field.
        MapManager.instance.popupLevel.get3stars.GetComponent<Button>().interactable = false;

        if (estrellasADar == 2)
        {
            stars[1].Give();
            SoundManager.instance.PlaySound(6); yield return new WaitForSeconds(1f);
        }
        stars[2].Give();
        SoundManager.instance.PlaySound(6); yield return new WaitForSeconds(1f);

        MapManager.instance.FinishStarsAnimation();
    }

    public IEnumerator FinishAnimation()
    {
        MapManager.instance.popupLevel.skiplevel.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(1f);
        MapManager.instance.FinishSkipAnimation();
    }

    public void ShowStars(int nStars)
    {
        // Star i glows when i is less than nStars; for example, nStars 2 lights stars 0 and 1 and
        // dims star 2.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].Glow(i < nStars);
        }
    }
}
