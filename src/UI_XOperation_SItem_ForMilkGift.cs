/*
 * Operation entry for a milk gift package. It runs the base setData and keeps the record and item
 * list. When both are present, it shows the tuple's first sprite and fourth string as the image
 * and name, then feeds the milk timer.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_XOperation_SItem_ForMilkGift : UI_XOperation_SItem {
    public Image imgMilkGiftMain;
    public Text txtMilkGiftName;

    public DorvimexTuple<Sprite, Sprite, Sprite, string> dataTuple = new DorvimexTuple<Sprite, Sprite, Sprite, string>();
    MilkGiftPackageRecord record;
    List<MilkGiftItemRecord> itemList;
    MilkGiftItemRecord mainItem;

    public MilkGiftTimer milkTimer;

    public void setData(XOperationBase data, Action<UI_XOperation_SItem> callback, MilkGiftPackageRecord record, List<MilkGiftItemRecord> itemList, DorvimexTuple<Sprite, Sprite, Sprite, string> dataTuple)
    {
        this.setData(data, callback);
        this.onClickSItem_Callback = callback;
        this.record = record;
        this.itemList = itemList;

        // When record or itemList is null the method stops here, and the previous tuple, sprite,
        // name and timer stay unchanged.
        if (record == null || itemList == null)
            return;

        this.dataTuple = dataTuple;
        this.imgMilkGiftMain.sprite = dataTuple.item1;

        if (dataTuple.item4 != null)
        {
            txtMilkGiftName.text = dataTuple.item4;
        }
        else
            txtMilkGiftName.text = string.Empty;

        // The timer gets the player's milkGiftPersonalRecord, not the record argument.
        this.milkTimer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);
    }

}
