/*
 * Shop pop-up used both on the map (mapa) and inside levels. Show refreshes which purchase buttons
 * can be used. It then either pauses level time or hides the level pop-up's diamond offer, and
 * raises OnShopOpened or OnShopClosed. Each purchase button plays a sound, attaches one-shot
 * handlers to the active manager's animation events and asks MapManager or LevelManager to buy.
 * Those handlers hide the shop instantly when the animation begins and restore it when it ends,
 * each removing itself. showedWithPause records whether the pause pop-up was opened with the shop,
 * so it is hidden and restored along with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : PopUp
{
    public GameObject lifes;
    public GameObject help;
    public GameObject video;
    public GameObject di10;
    public GameObject di25;
    public GameObject di50;
    public GameObject cont;
    public DiamondsManager diamonds;
    public LivesManager lives;
    public bool mapa;
    public bool showedWithPause;

    /// <summary>
    /// Both events start with an empty delegate, so they can be invoked without a null check; their
    /// invocation list has length 1 while nobody else is subscribed.
    /// </summary>
    public System.Action OnShopClosed = () => {};
    public System.Action OnShopOpened = () => {};

    private bool getDiamondWasActive;

    public override void Start()
    {
        // Shops in a level scene refresh on LevelManager's diamond and lives changes; on the map,
        // the base styling and preload are skipped.
        if (!mapa)
        {
            LevelManager.instance.OnDiamondsChanged += Refresh;
            LevelManager.instance.OnLivesChanged += Refresh;
            base.Start();
        }
    }

    public void Close()
    {
        SoundManager.instance.PlaySound(1);

        // If only the empty default handler is attached, no listener such as PopUpLevel is
        // present, so the out clip plays. With listeners attached, ShowOrHide hides the shop at
        // once and fires OnShopClosed.
        if(OnShopClosed.GetInvocationList().Length == 1)
        {
            animator.Play("PopUp_OUT");
        }
        else
        {
            ShowOrHide();
        }
    }

    public override void ShowOrHide()
    {
        // Listeners are notified before the shop is deactivated; PopUpLevel uses this to reattach
        // its handlers and reappear.
        OnShopClosed();
        base.ShowOrHide();
    }

    public void ShowWithPause()
    {
        // Show(true) resets showedWithPause in level scenes, so the flag must be set after that
        // call.
        LevelManager.instance.popupPause.Show(true);

        SoundManager.instance.PlaySound(1);
        Show(true);
        showedWithPause = true;
    }

    public override void Show(bool b)
    {
        // Button states are recomputed on every show and every hide.
        Refresh();
        if (!mapa)
        {
            showedWithPause = false;

            LevelManager.instance.StopTime();
            base.Show(b);
        }
        else
        {

            if (b)
            {
                // Remembers whether the level pop-up's diamond offer was visible, hides it while
                // the shop is open, and restores that state on close.
                getDiamondWasActive = MapManager.instance.popupLevel.getDiamond.activeInHierarchy;
                MapManager.instance.popupLevel.getDiamond.SetActive(false);
            }
            else
            {
                MapManager.instance.popupLevel.getDiamond.SetActive(getDiamondWasActive);
            }

            MapManager.instance.tiendaOn = b;
            base.Show(b);
        }

        if (b)
        {
            OnShopOpened();
        }
        else
        {
            OnShopClosed();
        }
    }

    public void Sonar()
    {
        SoundManager.instance.PlaySound(1);
    }

    /// <summary>
    /// Each later check only turns buttons off, so any rule can override the earlier ones. For
    /// example, with 5 diamonds, 2 lives and UsadoAyudas set, help is enabled but lives stay
    /// disabled.
    /// </summary>
    public virtual void Refresh()
    {
        //Ayudas y vidas, comprobar
        if (PurchaseManager.Diamonds == 0)
        {
            help.GetComponent<Button>().interactable = false;
            lifes.GetComponent<Button>().interactable = false;
        }
        else
        {
            lifes.GetComponent<Button>().interactable = true;
            help.GetComponent<Button>().interactable = true;
        }

        if (lives.currentLives != 0)
        {
            lifes.GetComponent<Button>().interactable = false;
        }

        //Ayudas y vidas, comprobamos PlayerPref
        if(PlayerPrefs.GetInt("UsadoAyudas",0) == 0){
            help.GetComponent<Button>().interactable = false;
        }

        // Until lives have been spent or help has been used, every purchase button is disabled,
        // including video and the diamond packs.
        if (PlayerPrefs.GetInt("GastadoVidas", 0) == 0 && PlayerPrefs.GetInt("UsadoAyudas", 0) == 0)
        {
            lifes.GetComponent<Button>().interactable = false;
            help.GetComponent<Button>().interactable = false;
            video.GetComponent<Button>().interactable = false;
            di10.GetComponent<Button>().interactable = false;
            di25.GetComponent<Button>().interactable = false;
            di50.GetComponent<Button>().interactable = false;
        }
    }

    #region Button press functions
    //FUNCIONES
    public void _Get20Lives()
    {
        SoundManager.instance.PlaySound(1);
        
        if (mapa)
        {
            // Handlers are added just before the purchase and each removes itself when fired, so
            // one purchase triggers one instant hide and one reshow.
            MapManager.instance.OnGiveLiveAnimationBegin += OnGiveLiveAnimationBegin;
            MapManager.instance.OnGiveLiveAnimationEnd += OnGiveLiveAnimationEnd;
            MapManager.instance._BuyLives();
        }
        else
        {
            LevelManager.instance.OnGiveLiveAnimationBegin += OnGiveLiveAnimationBegin;
            LevelManager.instance.OnGiveLiveAnimationEnd += OnGiveLiveAnimationEnd;
            LevelManager.instance._Get20Lives();
        }
    }

    public void OnGiveLiveAnimationBegin()
    {
        if (mapa)
        {
            MapManager.instance.OnGiveLiveAnimationBegin -= OnGiveLiveAnimationBegin;
        }
        else
        {
            LevelManager.instance.OnGiveLiveAnimationBegin -= OnGiveLiveAnimationBegin;
        }
        InstantShow(false);
    }

    public void OnGiveLiveAnimationEnd()
    {
        if (mapa)
        {
            MapManager.instance.OnGiveLiveAnimationEnd -= OnGiveLiveAnimationEnd;
        }
        else
        {
            LevelManager.instance.OnGiveLiveAnimationEnd -= OnGiveLiveAnimationEnd;
        }
        InstantShow(true);
    }

    /// <summary>
    /// Unlike the other purchases, this one attaches no animation handlers.
    /// </summary>
    public void _Get1Help()
    {
        SoundManager.instance.PlaySound(1);
        
        if (mapa)
        {
            MapManager.instance._BuyHelp();
        }
        else
        {
            LevelManager.instance._Get1Help();
        }
    }

    public void _Get1Diamond()
    {
        SoundManager.instance.PlaySound(1);

        if (mapa)
        {
            MapManager.instance.OnAnimationBegin += DesactiveMenus;
            MapManager.instance.OnAnimationEnd += ActiveMenus;
            MapManager.instance._WatchVideo();
        }
        else
        {
            LevelManager.instance.OnAnimationBegin += DesactiveMenus;
            LevelManager.instance.OnAnimationEnd += ActiveMenus;
            LevelManager.instance._WatchVideo();
        }
    }

    public void DesactiveMenus()
    {
        if (mapa)
        {
            MapManager.instance.OnAnimationBegin -= DesactiveMenus;
        }
        else
        {
            LevelManager.instance.OnAnimationBegin -= DesactiveMenus;
            // In a level, a pause pop-up that was shown with the shop is hidden here and restored
            // with it in ActiveMenus.
            if(showedWithPause){
                LevelManager.instance.popupPause.InstantShow(false);
            }
        }
        InstantShow(false);
    }

    public void ActiveMenus()
    {
        if (mapa)
        {
            MapManager.instance.OnAnimationEnd -= ActiveMenus;
        }
        else
        {
            LevelManager.instance.OnAnimationEnd -= ActiveMenus;
            if (showedWithPause)
            {
                LevelManager.instance.popupPause.InstantShow(true);
            }
        }
        // Show(true) clears showedWithPause in level scenes, so the value is saved first and put
        // back afterwards.
        bool withPause = showedWithPause;
        Show(true);
        showedWithPause = withPause;
    }

    /// <summary>
    /// The 10, 25 and 50 diamond packs share one flow: attach the one-shot menu handlers, then
    /// request the purchase with that amount.
    /// </summary>
    public void _Get10Diamonds()
    {
        SoundManager.instance.PlaySound(1);
        if (mapa)
        {
            MapManager.instance.OnAnimationBegin += DesactiveMenus;
            MapManager.instance.OnAnimationEnd += ActiveMenus;
            MapManager.instance._PurchaseDiamonds(10);
        }
        else
        {
            LevelManager.instance.OnAnimationBegin += DesactiveMenus;
            LevelManager.instance.OnAnimationEnd += ActiveMenus;
            LevelManager.instance._PurchaseDiamonds(10);
        }
    }

    public void _Get25Diamonds()
    {
        SoundManager.instance.PlaySound(1);
        if (mapa)
        {
            MapManager.instance.OnAnimationBegin += DesactiveMenus;
            MapManager.instance.OnAnimationEnd += ActiveMenus;
            MapManager.instance._PurchaseDiamonds(25);
        }
        else
        {
            LevelManager.instance.OnAnimationBegin += DesactiveMenus;
            LevelManager.instance.OnAnimationEnd += ActiveMenus;
            LevelManager.instance._PurchaseDiamonds(25);
        }
    }

    public void _Get50Diamonds()
    {
        SoundManager.instance.PlaySound(1);
        if (mapa)
        {
            MapManager.instance.OnAnimationBegin += DesactiveMenus;
            MapManager.instance.OnAnimationEnd += ActiveMenus;
            MapManager.instance._PurchaseDiamonds(50);
        }
        else
        {
            LevelManager.instance.OnAnimationBegin += DesactiveMenus;
            LevelManager.instance.OnAnimationEnd += ActiveMenus;
            LevelManager.instance._PurchaseDiamonds(50);
        }
    }
    #endregion
}
