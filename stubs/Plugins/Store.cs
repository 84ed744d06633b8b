// Stand-in for the in-app purchase plug-in. The store connects and always answers unpaid: no
// product is owned, every purchase fails, a restore succeeds and restores nothing.
using System;
using UnityEngine;

/// <summary>A plug-in singleton, kept on its own object across scenes.</summary>
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = (T)go.AddComponent(typeof(T));
            }
            return instance;
        }
    }
}

public class UM_BaseResult
{
    public UM_BaseResult(bool succeeded)
    {
        IsSucceeded = succeeded;
    }

    public bool IsSucceeded { get; }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppProduct
{
    public UM_InAppProduct(string id)
    {
        this.id = id;
    }

    public string id { get; }
}

public class UM_PurchaseResult
{
    public UM_PurchaseResult(UM_InAppProduct product, bool isSuccess)
    {
        this.product = product;
        this.isSuccess = isSuccess;
    }

    public UM_InAppProduct product { get; }
    public bool isSuccess { get; }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    public static Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction = delegate { };
    public static Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = delegate { };
    public static Action<UM_BaseResult> OnPurchasesRestoreFinishedAction = delegate { };

    static UM_InAppPurchaseManager()
    {
        Engine.Resetting += () =>
        {
            OnBillingConnectFinishedAction = delegate { };
            OnPurchaseFlowFinishedAction = delegate { };
            OnPurchasesRestoreFinishedAction = delegate { };
        };
    }

    public bool IsInited { get; private set; }

    public void Init()
    {
        IsInited = true;
        OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
    }

    /// <summary>
    /// Nothing counts as bought in this stub, so this is always false; a real store reports the
    /// products the player owns.
    /// </summary>
    public bool IsProductPurchased(string productId)
    {
        return false;
    }

    /// <summary>
    /// Every purchase here fails at once, with no payment prompt; a real store asks the player to
    /// pay first.
    /// </summary>
    public void Purchase(string productId)
    {
        Debug.Log("store: " + productId + " not paid");
        OnPurchaseFlowFinishedAction(new UM_PurchaseResult(new UM_InAppProduct(productId), false));
    }

    public void RestorePurchases()
    {
        OnPurchasesRestoreFinishedAction(new UM_BaseResult(true));
    }
}
