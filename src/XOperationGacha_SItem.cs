/*
 * Holds one gacha entry of an operation: its base data, its gacha data and a click callback.
 * setData and setCallback are separate calls. onClick hands this instance back to the callback so
 * the owner can read both data fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class XOperationGacha_SItem : MonoBehaviour
{
    public XOperationBase baseData;
    public XOperation_Gacha gachaData;
    public System.Action<XOperationGacha_SItem> callback;

    /// <summary>
    /// 設定資料。
    /// </summary>
    /// <param name="baseData"></param>
    /// <param name="data"></param>
    public void setData(XOperationBase baseData, XOperation_Gacha data)
    {
        this.baseData = baseData;
        gachaData = data;
    }

    /// <summary>
    /// 設定回呼。
    /// </summary>
    /// <param name="callback"></param>
    public void setCallback(System.Action<XOperationGacha_SItem> callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// 點下時。
    /// </summary>
    public void onClick()
    {
        // Has no effect while no callback has been set.
        if (callback != null) callback(this);
    }
}
