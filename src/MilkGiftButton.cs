/*
 * Fills one gift-package button from a package record and its item list, and reports clicks back
 * to whoever set it up. setData stores the record, the items and the callback first, so onClick
 * works even when setData returns early for a null record or list, or when no item is marked main.
 * With a main item it writes the real and fake prices, the main sprite, the optional rarity and
 * element icons and the name. Each optional part is hidden or blanked when its tuple slot is null.
 * It then shows the cash-display price icon and starts the timer from the player's personal
 * record.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using Dorvimex.Core.DataStructures;

public class MilkGiftButton : MonoBehaviour
{
    public Image imgMain;

    public Text txtName;

    public Text txtRealPrice;

    public Text txtFakePrice;

    public Image imgHeroElement;

    public Image imgHeroRarirty;

    public ItemObject itemPrice;

    public MilkGiftPackageRecord record;

    public List<MilkGiftItemRecord> itemList;

    public MilkGiftItemRecord mainItem;

    public MilkGiftTimer timer;

    private Action<MilkGiftButton> onClickCallback;

    public void setData(MilkGiftPackageRecord record, List<MilkGiftItemRecord> itemList, Action<MilkGiftButton> onClickCallback)
    {
        this.record = record;
        this.itemList = itemList;
        this.onClickCallback = onClickCallback;

        if (record == null || itemList == null)
        {
            return;
        }

        // When several items have isMain set, the last one in the list wins, because the loop
        // keeps overwriting mainItem.
        foreach (var item in itemList)
        {
            if (item.isMain)
            {
                mainItem = item;
            }
        }

        if (mainItem == null)
        {
            return;
        }

        txtRealPrice.text = XDataHelper.getRealPrice(record).ToString();
        txtFakePrice.text = XDataHelper.getFakePrice(record).ToString();

        var spriteTuple = XDataHelper.getMilkItemSprite(mainItem);
        imgMain.sprite = spriteTuple.item1;

        if (spriteTuple.item2 != null)
        {
            imgHeroRarirty.gameObject.SetActive(true);
            imgHeroRarirty.sprite = spriteTuple.item2;
        }
        else
        {
            imgHeroRarirty.gameObject.SetActive(false);
        }

        if (spriteTuple.item3 != null)
        {
            imgHeroElement.gameObject.SetActive(true);
            imgHeroElement.sprite = spriteTuple.item3;
        }
        else
        {
            imgHeroElement.gameObject.SetActive(false);
        }

        if (spriteTuple.item4 != null)
        {
            txtName.text = spriteTuple.item4;
        }
        else
        {
            txtName.text = string.Empty;
        }

        // set price
        var itemPriceDB = new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, 0, 0.0f);
        itemPrice.setItem(itemPriceDB);

        // set timer
        timer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);
    }

    public void onClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
