/*
 * Shows a gift offer beside the player's current level, with one entry for each special consumable
 * the gift contains, and each entry can be used from the panel. beforeSetData loads the
 * operation's first gift and its table entry, sets the price, rebuilds the consumable entries and
 * calls refreshData. afterSetData sizes the panel a frame later. refreshData runs a local purchase
 * check to show or hide the price area and resets every entry. Buying uses a check request
 * followed by a buy request, and a finished item purchase reruns beforeSetData to rebuild
 * everything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class UI_XOperationSubPanel_BuyAbleLevel : UI_XOperationSubPanelBase
{
    public XOperation_Gift gift;
    public GiftExcelEntity giftExcel;

    // 購買按鈕
    public GameObject areaPrice;
    public ItemObject itemPrice;
    public Text txtLevel;

    // 獲得的物品
    public GridLayoutGroup sitemGrid;
    // main
    public RectTransform areaMain;
    // level
    public RectTransform areaLevel;

    // 蛋箱的點數，這些相關數值
    public List<ItemDBEntity> chestList = new List<ItemDBEntity>();
    /// <summary>
    /// Kept alongside the grid children so that refreshData can reset each entry without searching
    /// the hierarchy.
    /// </summary>
    private List<XOP_BuyAbleLevel_SItem> sitemList = new List<XOP_BuyAbleLevel_SItem>();

    #region UI setData Part
    protected override void beforeSetData(XOperationBase data)
    {
        // playerData
        PlayerData myPlayerData = DataManager.Instance.GetPlayerData;

        // gift
        gift = null;

        if (data.giftExtendTable.Count > 0)
        {
            gift = data.giftExtendTable.First().Value;
        }

        if (gift != null)
        {
            // A missing table entry, or one with no gain items, also stops here and leaves the old
            // consumable entries in place.
            giftExcel = GiftExcelManager.Instance.GetDataByID(gift.giftId);

            // As in the gift panel, an empty gift table returns below.
            if (giftExcel == null || giftExcel.gainItemList.Count == 0) { return; }
        }
        else { return; }

        // Price
        if (giftExcel.priceType == GiftPaymentType.ItemPaid)
        {
            itemPrice.setItem(giftExcel.itemPrice);
        }
        else
        {
            PaymentExcelEntity payData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);

            if (payData != null)
            {
                // this cash price use diamond to display
                itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, payData.cashPaid));
            }
        }

        // 消滅掉舊的蛋箱
        sitemList.Clear();
        // The list and the grid children are cleared together, so refreshData only resets entries
        // built for the current gift.
        MultiUIPanelBase.DestroyAllChildGameObject(sitemGrid.gameObject);

        // 生成獲得的物品
        chestList = giftExcel.getAllSpecialConsumable();
            
        foreach(ItemDBEntity item in chestList)
        {
            GameObject itemInstanceObj = UI_PrefabLoader.Load(typeof(XOP_BuyAbleLevel_SItem).ToString(), sitemGrid.gameObject, this.GetType());
            XOP_BuyAbleLevel_SItem sitem = itemInstanceObj.GetComponent<XOP_BuyAbleLevel_SItem>();

            // Each entry gets onClick_UseSItem as its use callback, so using an entry consumes the
            // item and then redraws this panel.
            sitem.initData(data, item, onClick_UseSItem);

            sitemList.Add(sitem);
        }
            
        txtLevel.text = myPlayerData.playerDBEntity.levelData.level.ToString();

        refreshData();
    }

    protected override void afterSetData(XOperationBase data)
    {
        // 調整大小
        // as there is text in the panel which need times for gc and update so need to wait for one frame
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        yield return null;

        // The height is replaced, not added to: a 200-high main area, an 80-high level area and a
        // 300-high grid give 580 however often this runs.
        this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, this.areaMain.sizeDelta.y + this.areaLevel.sizeDelta.y + this.sitemGrid.GetComponent<RectTransform>().sizeDelta.y);
    }
    #endregion

    public void refreshData()
    {
        // No server gift table is passed here; only the returned result code is used.
        XOpBuyGiftGOP buyGiftGOP = new XOpBuyGiftGOP(data.key, gift.key, null);
        // The price area stays visible when the check fails only because diamonds, items or gold
        // are lacking, and it is hidden on the personal limit or any other failure code.
        GameOPResultCode checkCode = buyGiftGOP.check(DataManager.Instance.GetPlayerData);

        // set button
        if (checkCode == GameOPResultCode.GiftReachPersonalCounter)
        {
            // 購買上限
            areaPrice.SetActive(false);
        }
        else if (
                 checkCode == GameOPResultCode.NoSufficentDiamond ||
                 checkCode == GameOPResultCode.NoSufficentItems ||
                 checkCode == GameOPResultCode.NoSufficentGold
                 )
        {
            // 資源不足
            areaPrice.SetActive(true);
        }
        else if (checkCode.IsGeneralSuccsess())
        {
            areaPrice.SetActive(true);            
        }
        else
        {
            areaPrice.SetActive(false);
        }


        // 更新蛋箱的值
        foreach(var sitem in sitemList)
        {
            sitem.reset();
        }
    }

    // this function is for client tell the server, want to buy gift
    public void onClick_BuyGift()
    {
        XOpCheckGift_ClientRequest checkGift_gopr = new XOpCheckGift_ClientRequest(data.key, gift.key, afterCheckGift);

        // refreshData runs before the check reply arrives; the purchase itself is sent from
        // afterCheckGift.
        checkGift_gopr.doGopSendRequest();

        // local adjsutment
        refreshData();
    }

    private void afterCheckGift(XOpCheckGiftResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            XOperation_Gift giftInstance = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
            // The gift is looked up again by the key in the reply, and the local giftExcel hides
            // the field of the same name.
            GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(giftInstance.giftId);

            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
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

                        // Resources renew and the whole panel rebuilds through beforeSetData,
                        // which ends in refreshData, whether the purchase succeeded or failed.
                        UI_MainUIManager.Instance.RenewResourcesPanelAction();

                        // 自動更新顯示結果
                        this.beforeSetData(data);
                    });

                buyGift_gopr.doGopSendRequest();
            }
            else
            {
                // 現金付費
                // 這邊只給予付款選項，但是真正付款是在關閉最後一個panel的confirm內做
                // M*手機的resource在pop up拿起來，是等到按下confirm按鈕後才關掉實際上的pop up
                PaymentExcelEntity payData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);
                if (payData != null)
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

    public void onClick_UseSItem(XOP_BuyAbleLevel_SItem sitem)
    {
        // Consumes one unit of this entry's item. On success the rewards popup appears, resources
        // renew and refreshData resets every entry; on failure only the alert is shown.
        ConsumeItemToPlayer_ClientRequest consumeItemToPlayGOPR = new ConsumeItemToPlayer_ClientRequest(sitem.item.itemId, 1, true, (res) =>
        {
            if (res.result.IsGeneralSuccsess())
            {
                string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
                UI_ConfirmOnlyPopUp.Instance.Show(title, res.getItems, null);

                UI_MainUIManager.Instance.RenewResourcesPanelAction();

                this.refreshData();
            }
            else
            {
                TextAlertSystem.Instance.Show(res.result);
            }
            
        });

        consumeItemToPlayGOPR.doGopSendRequest();
    }

    public void onClick_Infomation()
    {
        UI_RulePopUpPanel.Instance.Show(data.strName, data.strDesc);
    }
}
