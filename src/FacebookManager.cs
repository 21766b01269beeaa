/*
 * Initializes the Facebook SDK once, marks the app as active, and pauses Unity time while the SDK
 * hides the game. It also reports completed purchases with item details.
 */
using Facebook.Unity;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    private static FacebookManager _instance;

    public static FacebookManager Instance
    {
        get { return _instance; }
    }


    /// <summary>
    /// awake的時候會init，並進入onHideUnity分別處理進入facebook的callback的狀況
    /// </summary>
    void Awake()
    {
        _instance = this;

        // If the SDK is already initialized, for example when this component is created again,
        // only ActivateApp runs. Otherwise ActivateApp is called from InitCallback.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void OnDestroy()
    {
        // Clears the static only on destroy, so Instance is null until the next Awake.
        _instance = null;
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Setting timeScale to 0 stops time-scaled updates and physics until the game is shown
        // again.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    

    /// <summary>
    /// 消費成功後通知facebook
    /// </summary>
    /// <param name="excel">excel資料</param>
    /// <param name="gainItems">消費後獲得的道具</param>
    public void LogPurchase(PaymentExcelEntity excel, List<ItemDBEntity> gainItems)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["productId"] = excel.id;
        parameters["diamonVIPRecord"] = excel.diamonVIPRecord;
        // Produces text like "101:2;205:1" for two items. Aggregate has no seed, so gainItems
        // needs at least one entry.
        parameters["gainItemList"] = gainItems.Select(a => a.itemId + ":" + a.quantity).Aggregate((a, b) => a + ";" + b);

        // The amount is cashPaid cast to float, always reported in TWD.
        FB.LogPurchase((float)excel.cashPaid, "TWD", parameters);
    }
}
