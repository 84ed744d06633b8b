/*
 * Runs in-app purchases through the UM_InAppPurchaseManager singleton and keeps the results in
 * PlayerPrefs. Start subscribes to the connect, purchase-flow and restore events, then starts
 * billing. Each purchase entry point sets the static currentPurchase and calls Purchase. If
 * billing is not ready yet, Purchase marks the state as Purchasing and starts billing again, and
 * OnConnected either resumes the purchase or reports it as failed. Successful results go by
 * product id to unlock methods that set the premium flag or add diamonds and then raise
 * OnPurchased, while restore results raise OnRestored.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Subscribers get a success flag and the product id; starting with an empty delegate lets it
    /// be invoked even when nothing has subscribed.
    /// </summary>
    static public System.Action<bool, string> OnPurchased = delegate { };
    static public System.Action<bool> OnRestored = delegate { };
    private State state;
    static private System.Action<bool, string> _onPurchased;
    static private System.Action<bool> _onRestored;
    /// <summary>
    /// Product id that Purchase sends to the store and that a failed connection reports; because it
    /// is static, the last entry point called decides it.
    /// </summary>
    static private string currentPurchase = PREMIUM;
    static public PurchaseManager instance = null;
    static private Dictionary<string, int> hintsByPurchase;
    public const string PREMIUM = "version_premium";
    public const string DIAMONDS_TEN = "diamonds_ten";
    public const string DIAMONDS_TWENTYFIVE = "diamonds_twentyfive";
    public const string DIAMONDS_FIFTY = "diamonds_fifty";

    static public bool IsPremium
    {
        get
        {
            // The premium flag is stored under the product id key; a missing key reads as 0,
            // meaning not owned.
            return PlayerPrefs.GetInt(PREMIUM, 0) == 1;
        }
    }
    /// <summary>
    /// The diamond balance is stored under "currentDiamonds" and the setter saves at once, so
    /// Diamonds += 10 reads, adds and persists in one step, e.g. 15 becomes 25.
    /// </summary>
    static public int Diamonds
    {
        get
        {
            return PlayerPrefs.GetInt("currentDiamonds", 0);
        }
        set
        {
            PlayerPrefs.SetInt("currentDiamonds", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// The hint count is stored under "currentHelps", missing reads as 0, and every assignment is
    /// saved immediately.
    /// </summary>
    static public int Hints
    {
        get
        {
            return PlayerPrefs.GetInt("currentHelps", 0);
        }
        set
        {
            PlayerPrefs.SetInt("currentHelps", value);
            PlayerPrefs.Save();
        }
    }

    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        state = State.Init;
        // Handlers are attached before Init so that a connection result raised once Init runs
        // reaches OnConnected.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnConnected;
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchasedItem;
        UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction += OnPurchasesRestore;
        Init();
    }
    void Init()
    {
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
    }
    void OnConnected(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            // On every successful connection the premium flag is synced from the store; this only
            // ever sets it to 1 and never clears it.
            if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsProductPurchased(PREMIUM))
            {
                PlayerPrefs.SetInt(PREMIUM, 1);
                PlayerPrefs.Save();
            }
            // A purchase requested while billing was not ready is resumed here, using the id still
            // held in currentPurchase.
            if (state == State.Purchasing)
            {
                Purchase();
            }
        }
        else
        {
            // If the connection fails while a purchase is pending, the purchase is reported as
            // failed under its product id.
            if (state == State.Purchasing)
            {
                OnPurchased(false, currentPurchase);
            }
        }
    }
    /// <summary>
    /// Purchasing means a purchase is waiting for billing to finish initializing; Init means none
    /// is waiting.
    /// </summary>
    public enum State
    {
        Init,
        Purchasing
    }
    public void PurchasePremium()
    {
        currentPurchase = PREMIUM;
        Purchase();
    }
    public void PurchaseDiamondsTen()
    {
        currentPurchase = DIAMONDS_TEN;
        Purchase();
    }
    public void PurchaseDiamondsTwentyfive()
    {
        currentPurchase = DIAMONDS_TWENTYFIVE;
        Purchase();
    }
    public void PurchaseDiamondsFifty()
    {
        currentPurchase = DIAMONDS_FIFTY;
        Purchase();
    }
    public void Purchase()
    {
        // When billing is not initialized, the purchase is deferred instead of sent, and
        // OnConnected continues it.
        if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited)
        {
            SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(currentPurchase);
        }
        else
        {
            state = State.Purchasing;
            Init();
        }
    }
    static void OnPurchasedItem(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            // An unrecognized product id on a successful result matches no case, so it unlocks
            // nothing and raises no event.
            switch(result.product.id)
            {
                case PREMIUM:
                    UnlockPremium();
                    break;
                case DIAMONDS_TEN:
                    UnlockDiamondsTen();
                    break;
                case DIAMONDS_TWENTYFIVE:
                    UnlockDiamondsTwentyfive();
                    break;
                case DIAMONDS_FIFTY:
                    UnlockDiamondsFifty();
                    break;
            }
        }
        else
        {
            // A failure reports the id from the store result rather than currentPurchase.
            OnPurchased(false, result.product.id);
            Debug.Log("Product " + result.product.id + " purchase Failed");
        }
    }
    public void RestorePurchases()
    {
        SA_Singleton<UM_InAppPurchaseManager>.Instance.RestorePurchases();
    }
    void OnPurchasesRestore(UM_BaseResult obj)
    {
        if (obj.IsSucceeded)
        {
            Debug.Log("Purchases restored");
        }
        else
        {
            Debug.Log("Purchases couldn't be restored");
        }

        if (OnRestored != null)
        {
            // Subscribers get only the success flag; restored items are not applied here, and
            // premium is picked up on the next successful connection.
            OnRestored(obj.IsSucceeded);
        }
    }
    static void UnlockPremium()
    {
        PlayerPrefs.SetInt(PREMIUM, 1);
        PlayerPrefs.Save();

        if (OnPurchased != null)
        {
            OnPurchased(true, PREMIUM);
        }
    }
    static void UnlockDiamondsTen()
    {
        // The setter saves the new balance before subscribers are told about the purchase.
        Diamonds += 10;
        if (OnPurchased != null)
        {
            OnPurchased(true, DIAMONDS_TEN);
        }
    }
    static void UnlockDiamondsTwentyfive()
    {
        Diamonds += 25;
        if (OnPurchased != null)
        {
            OnPurchased(true, DIAMONDS_TWENTYFIVE);
        }
    }
    static void UnlockDiamondsFifty()
    {
        Diamonds += 50;
        if (OnPurchased != null)
        {
            OnPurchased(true, DIAMONDS_FIFTY);
        }
    }
}
