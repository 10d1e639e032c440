using System.Collections.Generic;
using UnityEngine;

public class AFCtrl : MonoBehaviour
{
    private static AFCtrl sInstance = null;

    public static AFCtrl Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// revenue is in US dollars; the IAP code passes 3.99 for the no-ads pack.
    /// </summary>
    public void LogAFPurchaseEvent(float revenue)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("af_revenue", revenue.ToString("0.00"));
        values.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", values);
    }
}
