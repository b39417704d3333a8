// Stand-ins of the sign-in service and the in-app store that the scripts reach through
// UM_GameServiceManager and UM_InAppPurchaseManager. Neither talks to a service. Sign-in starts
// disconnected and the host sets its state. The store answers unpaid: only a test's own call (MarkPaid)
// can mark a product paid; product titles and prices are empty until the host sets them.
using System;
using System.Collections.Generic;
using UnityEngine;

// One instance a scene, made on first use.
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    static T instance;

    public static T Instance { get {
        if (!instance) instance = new GameObject(typeof(T).Name).AddComponent<T>();
        return instance;
    } }
}

public enum UM_ConnectionState { DISCONNECTED, CONNECTING, CONNECTED }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager> {
    public UM_ConnectionState ConnectionSate;
}

public class UM_BillingConnectionResult {
    public bool isSuccess;
}

public class UM_InAppProduct {
    public string id, Title = string.Empty, CurrencyCode = string.Empty, ActualPrice = string.Empty;
}

public class UM_PurchaseResult {
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager> {
    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
    public bool IsInited;
    readonly Dictionary<string, UM_InAppProduct> products = new Dictionary<string, UM_InAppProduct>();
    readonly HashSet<string> paid = new HashSet<string>();

    public void Init() {
        IsInited = true;
        OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public UM_InAppProduct GetProductById(string id) {
        if (!products.TryGetValue(id, out UM_InAppProduct product)) products[id] = product = new UM_InAppProduct { id = id };
        return product;
    }

    public void Purchase(string id) {
        OnPurchaseFlowFinishedAction?.Invoke(new UM_PurchaseResult { isSuccess = IsProductPurchased(id), product = GetProductById(id) });
    }

    public bool IsProductPurchased(string id) { return paid.Contains(id); }

    internal void MarkPaid(string id) { paid.Add(id); }
}
