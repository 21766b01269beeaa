/*
 * Shows a popup where the player buys action points with diamonds. On show, it reads player data
 * and fills one of two panels: the purchase panel (count used against the VIP limit, price of the
 * next purchase, energy gained) or the limit-reached panel. Confirming runs the purchase locally
 * through BuyEnergyGOP and, if that succeeds, registers the response callback and sends a
 * BuyEnergyRequest. The callback only stores the response, sets flags and logs analytics. Update
 * later reads those flags to show the result alert, or to re-render after a failed purchase has
 * reloaded all data.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;
using Dorvimex.Core;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class UI_APPurchasePopUp : MultiUIPopUpPanel,IBlackGroundOnClick {
    static UI_APPurchasePopUp m_instance;
    /// <summary>
    /// Returns the panel set in Awake, or asks the main UI manager for one when none is alive.
    /// OnDestroy clears it, so a destroyed panel is never returned.
    /// </summary>
    public static UI_APPurchasePopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_APPurchasePopUp>();
            }
            return m_instance;
        }
    }
    /*
    Content
    */
    public Text purchaseTimes;
    public Text purchaseCost;
    public Text gainAP;

    public GameObject ContentAvailable;
    public GameObject ContentUnAvailable;
    public Text purchaseTimesUnAvailable;

    public Image apIcon;
    public Image diamondIcon;

    /*
   Variable
   */

    PlayerData pd;
    /// <summary>
    /// Set by handleReloadCallback and cleared by Update right after it calls RenewData.
    /// </summary>
    bool renewFlag = false;
    public string DiamondIsNotEnoughContentName = "DiamondIsNotEnough";

    /// <summary>
    /// responseFlag and getResponse carry the server response from buyEnergyResponseCallback to
    /// Update, which shows its result code and clears both.
    /// </summary>
    bool responseFlag = false;
    Dorvimex.Game.Photon.Operations.BuyEnergyResponse getResponse;

    /*
    Data Local variable
    */
    bool isRegist = false;


    // Use this for initialization
    public override void Initialize() {
        base.Initialize();
    }

    private void Awake() {

        m_instance = this;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    /// <summary>
    /// Both panels are hidden first, and exactly one is turned back on by comparing purchases made
    /// with the VIP limit. For example, with a limit of 5 and 2 purchases made, the label reads
    /// "2/5" and the price is the entry at index 2 of BUY_ENERGY_PRICE. That is the price of the
    /// third purchase.
    /// </summary>
    public override void RenewData() {
        pd = DataManager.Instance.GetPlayerData;
        ContentAvailable.SetActive(false);
        ContentUnAvailable.SetActive(false);

        diamondIcon.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.ITEM_DIAMOND_ID).itemPic);
        apIcon.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID).itemPic);

        if (pd.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount > pd.playerDBEntity.buyEnergyCount) {
            purchaseTimes.text = pd.playerDBEntity.buyEnergyCount.ToString() + "/" + pd.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount.ToString();
            purchaseCost.text = GameDefinitions.Instance.BUY_ENERGY_PRICE.getIndexOrDefault(pd.playerDBEntity.buyEnergyCount).ToString();
            gainAP.text = GameDefinitions.Instance.ENERGY_INCREASE_BY_BUY_ENERGY.ToString();
            ContentAvailable.SetActive(true);
        } else if (pd.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount <= pd.playerDBEntity.buyEnergyCount) {
            ContentUnAvailable.SetActive(true);
            purchaseTimesUnAvailable.text = pd.playerDBEntity.buyEnergyCount.ToString();
        }

    }

    //called when widget is shown
    protected override void OnShow() {
        base.OnShow();
        pd = DataManager.Instance.GetPlayerData;
        RenewData();
    }

    //called when widget is closed
    protected override void OnHide() {
        base.OnHide();
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    /// <summary>
    /// The checks run in order: diamonds below the price at the current count, then purchases left
    /// under the VIP limit, else the VIP payment panel opens. Because the diamond check comes
    /// first, a player who is both at the limit and short of diamonds gets the diamond alert rather
    /// than the VIP panel.
    /// </summary>
    public void onClickConfirm() {
        if (pd.getDiamondValue() < GameDefinitions.Instance.BUY_ENERGY_PRICE.getIndexOrDefault(pd.playerDBEntity.buyEnergyCount)) {
            Hide(true);
            TextAlertSystem.Instance.Show(GameOPResultCode.NoSufficentDiamond, 1.5f);
        } else if (pd.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount > pd.playerDBEntity.buyEnergyCount) {
            Hide(true);
            // The operation is built with the next purchase number (current + 1) and executed
            // against local player data before the server is asked. The request then sends the
            // same count.
            BuyEnergyGOP buyEnergy = new BuyEnergyGOP(pd.playerDBEntity.buyEnergyCount + 1);
            GameOPResultCode code = buyEnergy.execute(pd);
            if (code == GameOPResultCode.Success) {
                // The handler is registered before the request is sent, so it is in place when the
                // response arrives.
                registCallback();
                BuyEnergyRequest request = new BuyEnergyRequest(buyEnergy.count);
                DorvimexPhotonClientWrapper.Instance.SendRequest(request);
            }
        } else {
            UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.VIP);
        }
        
        // This runs after every branch, so the resource bar, daily missions and this popup pick up
        // any local change made by execute.
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        UI_NewDailyPopup.Instance.refreshAllMissions();
        
        RenewData();

    }

    public void onClickCancel() {
        Hide(true);
    }

    void Start() {
    }
    void Update() {
        if (renewFlag == true) {
            RenewData();
            renewFlag = false;
        }
        if (responseFlag == true) {
            responseFlag = false;
            if (getResponse.resultCode.IsGeneralSuccsess()) {
                TextAlertSystem.Instance.Show(getResponse.resultCode, 1.5f);
            } else {
                TextAlertSystem.Instance.Show(getResponse.resultCode, 1.5f);
            }

            getResponse = null;
        }
    }



    /// <summary>
    /// Any existing BuyEnergyResponse handler is removed before this one is added, so repeated
    /// purchases do not stack handlers.
    /// </summary>
    public void registCallback() {
        if (isRegist == false) {
            DorvimexPhotonClientWrapper.Instance.unregisterCallback<BuyEnergyResponse>();
            DorvimexPhotonClientWrapper.Instance.registerCallback<BuyEnergyResponse>(buyEnergyResponseCallback);
        }
    }

    /// <summary>
    /// A failed result starts a full data reload, whose completion sets renewFlag. The response is
    /// still stored, so Update shows its result code either way.
    /// </summary>
    public void buyEnergyResponseCallback(BuyEnergyResponse response) {
        if (response.resultCode != GameOPResultCode.Success) {
            UIHandleError.ReloadAllData(handleReloadCallback);
        }
        getResponse = response;
        responseFlag = true;

        Dictionary<DimensionName, string> googleDimension = DataManager.Instance.GetDimensionDic();
        googleDimension.Add(DimensionName.PathCode,PathName.Common_APPurchasePopUp.ToString());
        googleDimension.Add(DimensionName.PathParam, "BuyEnergyOperation");

        // The copy is taken before KeyOrItemName is added. The two dictionaries therefore share
        // the path entries and differ only in that key: "Gain" for the energy event and "Delete"
        // for the price paid.
        Dictionary<DimensionName, string> subGoogleDimension = new Dictionary<DimensionName, string>(googleDimension);
        googleDimension.Add(DimensionName.KeyOrItemName, "Gain");
        subGoogleDimension.Add(DimensionName.KeyOrItemName, "Delete");

        Dictionary<MetricName, string> googleMetricDictionary = new Dictionary<MetricName, string>();
        googleMetricDictionary.Add(MetricName.UsedActionCount, response.gainEnergyValue.ToString());

        List<ItemDBEntity> pList = new List<ItemDBEntity>();
        pList.Add(response.priceItem);

        Dictionary<MetricName, string> subGoogleMetricDictionary = Utility.GetMetricDicByItemList(pList);


        // The first event logs the energy gained with value 0. The second logs the price item's id
        // with its quantity as the value.
        GoogleAnalyticsV4.instance.LogEvent("BuyAP", "Gain", response.gainEnergyValue.ToString(), 0, googleDimension, googleMetricDictionary);
        GoogleAnalyticsV4.instance.LogEvent("BuyAP", "Delete", response.priceItem.itemId.ToString(), response.priceItem.quantity, subGoogleDimension, subGoogleMetricDictionary);
    }

    public void handleReloadCallback(Dorvimex.Game.Photon.Operations.GetAllDataResponse response) {
        renewFlag = true;
    }

}
