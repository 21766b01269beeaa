/*
 * Shows one gift offer, either a regular purchasable gift or a milk gift paid in cash, with its
 * price, contents, purchase counts and buy button. afterSetData branches on the operation type.
 * The regular branch loads the operation's first gift and its table entry, then refreshData runs a
 * local purchase check to fill the counters and grey the button. The milk branch reads the
 * player's package record for the payment id held in data.leftPic. Buying takes two steps:
 * onClick_BuyGift sends a check request, and its callback either sends the item purchase or opens
 * the cash payment flow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

public class UI_XOperationSubPanel_BuyAbleGift : UI_XOperationSubPanelBase
{
    /// <summary>
    /// Uniform scale applied to every gain item instance in both branches.
    /// </summary>
    private const float ITEM_SIZE_FACTOR = 0.65f;

    public XOperation_Gift gift;
    public GiftExcelEntity giftExcel;

    public ItemObject itemPrice;
    
    public GameObject areaPersonal;
    public Text txtPersonalTime;

    public GameObject areaServer;
    public Text txtServerTime;

    public Button btnBuy;

    // 獲得的物品
    public GridLayoutGroup gridGainItems;

    // milk gift
    private PaymentExcelEntity milkGiftPayment = null;
    public GameObject areaMilkGift = null;
    public Image    imgItemIcon = null;
    public Image    imgElement = null;
    public Image    imgRarity = null;
    public Text     txtMilkGiftDesc = null;
    public Text     txtMilkGiftName = null;
    public MilkGiftTimer      milkTimer = null;

    /// <summary>
    /// Filled by the milk branch and read by onClick_BuyGift. The default pair has a null key and
    /// value, which keeps the buy button from sending a request.
    /// </summary>
    private KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftData = new KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>>();

    #region UI setData Part
    protected override void afterSetData(XOperationBase data)
    {
        if (data.opeationType == XOpeartionType.BuyableGift)
        {
            // playerData
            PlayerData myPlayerData = DataManager.Instance.GetPlayerData;

            // gift
            gift = null;

            // Only the first entry of giftExtendTable is shown as this panel's gift.
            if (data.giftExtendTable.Count > 0)
            {
                gift = data.giftExtendTable.First().Value;
            }

            if (gift == null) { return; }

            if (gift != null)
            {
                giftExcel = GiftExcelManager.Instance.GetDataByID(gift.giftId);

                // giftExcel is only reloaded when a gift exists; with an empty table the panel
                // returns above.
                if (giftExcel == null || giftExcel.gainItemList.Count == 0) { return; }
            }

            // Price
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                itemPrice.setItem(giftExcel.itemPrice);
            }
            else
            {
                // If no payment entry matches cashPaymentId, itemPrice is not updated and keeps
                // whatever it showed before.
                PaymentExcelEntity payData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);

                if (payData != null)
                {
                    // this cash price use diamond to display
                    itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, payData.cashPaid));
                }
            }

            // 生成獲得的物品
            MultiUIPanelBase.DestroyAllChildGameObject(gridGainItems.gameObject);
            // The grid is emptied first so that rebuilding for another gift does not stack items.
            // Each gain item gets the press and release handlers that open and close its tooltip.
            foreach (ItemDBEntity item in giftExcel.gainItemList)
            {
                GameObject itemInstanceObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), gridGainItems.gameObject, this.GetType());
                ItemObject itemObj = itemInstanceObj.GetComponent<ItemObject>();
                // 直接縮放到0.65倍
                itemObj.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;

                itemObj.setItem(item);
                itemObj.setDisplayParameter(true, true);
                itemObj.setCallback(null, onDown_Item, onUp_Item);
            }

            // 隱藏milk gift
            imgMain.gameObject.SetActive(true);
            areaMilkGift.SetActive(false);
            // refreshData depends on gift and giftExcel being set above; it fills the server and
            // personal counters and sets the button material.
            refreshData();

            timer.gameObject.SetActive(true);
            milkTimer.gameObject.SetActive(false);
        }
        else if(data.opeationType == XOpeartionType.MilkGift)
        {
            // Milk gifts never show the server counter. The personal area is turned back on below
            // only when a package record is found.
            areaServer.gameObject.SetActive(false);
            areaPersonal.gameObject.SetActive(false);

            MultiUIPanelBase.DestroyAllChildGameObject(gridGainItems.gameObject);

            timer.gameObject.SetActive(false);
            milkTimer.gameObject.SetActive(true);
            milkTimer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);

            // The payment id comes from data.leftPic. Both the key and the value must be non-null
            // for anything beyond the timer and the emptied grid to be shown.
            milkGiftData = DataManager.Instance.GetPlayerData.getMilkGiftDataByPaymentId(data.leftPic);
            if(milkGiftData.Key != null && milkGiftData.Value != null)
            {
                MilkGiftItemRecord mainItem = null;

                // Every record becomes a scaled item in the grid. The last record flagged isMain
                // becomes the main item; when none is flagged, the method returns before setting
                // the main icon and texts.
                foreach(MilkGiftItemRecord item in milkGiftData.Value)
                {
                    GameObject itemInstanceObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), gridGainItems.gameObject, this.GetType());
                    ItemObject itemObj = itemInstanceObj.GetComponent<ItemObject>();
                    // 直接縮放到0.65倍
                    itemObj.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;

                    // 試算
                    ItemDBEntity dbItem = new ItemDBEntity(item.itemId, item.quantity);

                    itemObj.setItem(dbItem);
                    itemObj.setDisplayParameter(true, true);
                    itemObj.setCallback(null, onDown_Item, onUp_Item);

                    //紀錄
                    if (item.isMain)
                    {
                        mainItem = item;
                    }
                }


                // Milk gifts are counted against a limit of one: alreadyBuyCount 0 shows 0/1, and
                // 3 shows 1/1.
                int hasBuyCnt = Mathf.Min(milkGiftData.Key.alreadyBuyCount, 1);
                txtPersonalTime.text = hasBuyCnt + "/" + 1;
                areaPersonal.gameObject.SetActive(true);

                // The button gets the normal material while no purchase has been made, and
                // greyscale once alreadyBuyCount reaches one.
                if (milkGiftData.Key.alreadyBuyCount < 1)
                {
                    UI_Utility.ChangeImageMaterial(btnBuy.image, MaterialName.GreyScaleMat_Normal);
                }
                else
                {
                    UI_Utility.ChangeImageMaterial(btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
                }


                // Price
                milkGiftPayment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(data.leftPic);

                // Without a payment entry the price is hidden and milkGiftPayment stays null,
                // which also stops onClick_BuyGift from sending.
                if (milkGiftPayment != null)
                {
                    itemPrice.gameObject.SetActive(true);
                    itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, milkGiftPayment.cashPaid));
                }
                else
                {
                    itemPrice.gameObject.SetActive(false);
                }
            

                // 設置一般的
                imgMain.gameObject.SetActive(false);
                areaMilkGift.SetActive(true);

                if(mainItem == null)
                {
                    return;
                }

                // set mainItem
                DorvimexTuple<Sprite, Sprite, Sprite, string> mainSprites = XDataHelper.getMilkItemSprite(mainItem);

                // item2 and item3 hold the rarity and element sprites; each image is hidden when
                // its sprite is null.
                imgItemIcon.sprite = mainSprites.item1;

                if (mainSprites.item2 != null)
                {
                    imgRarity.gameObject.SetActive(true);
                    imgRarity.sprite = mainSprites.item2;
                }
                else
                {
                    imgRarity.gameObject.SetActive(false);
                }

                if (mainSprites.item3 != null)
                {
                    imgElement.gameObject.SetActive(true);

                    imgElement.sprite = mainSprites.item3;
                }
                else
                {
                    imgElement.gameObject.SetActive(false);
                }

                // items
                DorvimexTuple<string, string> mainString = XDataHelper.getMilkItemContinue(mainItem);
                // item1 of the tuple is written as the name and item2 as the description text.
                txtMilkGiftName.text = mainString.item1;
                txtDesc.text = mainString.item2;
            }
        }
    }

    public void refreshData()
    {
        // The check runs locally against the server gift record table and the player data, so the
        // counts and button state reflect the client's last data rather than a fresh server reply.
        XOpBuyGiftGOP buyGiftGOP = new XOpBuyGiftGOP(data.key, gift.key, DataManager.Instance.serverGiftRecordTable, true);
        GameOPResultCode checkCode = buyGiftGOP.check(DataManager.Instance.GetPlayerData);

        // set server record
        if (giftExcel.serverBuyableTime > 0 && buyGiftGOP.serverRecord != null)
        {
            areaServer.gameObject.SetActive(true);

            // Counts are clamped to the limit for display: 7 purchases with serverBuyableTime 5
            // show 5/5. Each area appears only when its limit is above zero and a record exists.
            int hasBuyCnt = Mathf.Min(buyGiftGOP.serverRecord.count, giftExcel.serverBuyableTime);
            txtServerTime.text = hasBuyCnt + "/" + giftExcel.serverBuyableTime;
        }
        else
        {
            areaServer.gameObject.SetActive(false);
        }

        // set personal record
        if (giftExcel.personalBuyableTime > 0 && buyGiftGOP.personRecord != null)
        {
            areaPersonal.gameObject.SetActive(true);

            int hasBuyCnt = Mathf.Min(buyGiftGOP.personRecord.count, giftExcel.personalBuyableTime);
            txtPersonalTime.text = hasBuyCnt + "/" + giftExcel.personalBuyableTime;
        }
        else
        {
            areaPersonal.gameObject.SetActive(false);
        }

        // set button
        if (checkCode.IsGeneralSuccsess())
        {
            UI_Utility.ChangeImageMaterial(btnBuy.image, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            // Any failing check code greys the button, whether a limit has been reached or the
            // player cannot pay.
            UI_Utility.ChangeImageMaterial(btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
        }
    }
    #endregion

    // this function is for client tell the server, want to buy gift
    public void onClick_BuyGift()
    {
        // 一般禮包
        if (data.opeationType == XOpeartionType.BuyableGift)
        {
            XOpCheckGift_ClientRequest checkGift_gopr = new XOpCheckGift_ClientRequest(data.key, gift.key, afterCheckGift);

            // refreshData runs right after sending, before the check reply arrives, so it redraws
            // from current local data; the purchase itself is sent from afterCheckGift.
            checkGift_gopr.doGopSendRequest();

            // local adjsutment
            refreshData();
        }
        else if(data.opeationType == XOpeartionType.MilkGift)
        {
            bool isAbleToSend = false;

            // All three values come from the last milk-gift afterSetData; if any lookup failed
            // there, clicking does nothing.
            if (milkGiftData.Key != null && milkGiftData.Value != null && milkGiftPayment != null)
            {
                isAbleToSend = true;
            }            

            if (isAbleToSend)
            {
                // The request carries the package's payment id and sequenceCounter, and
                // afterCheckMilkGift handles the reply.
                CheckMilkGiftBuyable_ClientRequest req = new CheckMilkGiftBuyable_ClientRequest(milkGiftData.Key.paymentid, milkGiftData.Key.sequenceCounter, afterCheckMilkGift);
                req.doGopSendRequest();
            }
        }
    }

    private void afterCheckGift(XOpCheckGiftResponse response)
    {
        if(response.resultCode.IsGeneralSuccsess())
        {
            // The gift and its table entry are fetched again by the key in the reply instead of
            // using the gift and giftExcel fields.
            XOperation_Gift giftInstance = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
            GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(giftInstance.giftId);

            if(giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                // 道具付費
                XOpBuyGift_ClientRequest buyGift_gopr = new XOpBuyGift_ClientRequest(giftExcel.id,
                (res) =>
                {
                    if (res.resultCode.IsGeneralSuccsess())
                    {
                        string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
                        UI_ConfirmOnlyPopUp.Instance.Show(title, res.gainItems, null);
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.resultCode);
                    }

                    // Resources are renewed and beforeSetData runs whether the purchase succeeded
                    // or failed.
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();

                    // 自動更新顯示結果
                    beforeSetData(data);
                });

                buyGift_gopr.doGopSendRequest();
            }
            else
            {
                // 現金付費
                // 這邊只給予付款選項，但是真正付款是在關閉最後一個panel的confirm內做
                // M*手機的resource在pop up拿起來，是等到按下confirm按鈕後才關掉實際上的pop up
                PaymentExcelEntity payData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);
                if(payData != null)
                {
                    UI_MainUIManager.Instance.handlePayment(payData);
                }
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    private void afterCheckMilkGift(CheckMilkGiftBuyableResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The payment is looked up by the id the server returned; if no entry matches, nothing
            // further happens.
            PaymentExcelEntity payData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(response.paymentId);

            if (payData != null)
            {
                UI_MainUIManager.Instance.handlePayment(payData);
            }
        }
        else
        {
            // On failure the alert is shown, the returned payment id is written into data.strName,
            // and setData runs again with the same navigation callback to rebuild the panel.
            TextAlertSystem.Instance.Show(response.resultCode);

            // 處理畫面調整
            data.strName = response.paymentId;
            this.setData(data, navigationCallback);
        }
    }

    // callback of item object
    public void onDown_Item(ItemObject itemObj)
    {
        ItemDBEntity item = itemObj.item;
        RectTransform rt = itemObj.GetComponent<RectTransform>();

        // The pressed item's tooltip is anchored to its RectTransform; releasing any item closes
        // all tooltips.
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = item;
        NewToolTip.instance.Show(rt, content, new List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
