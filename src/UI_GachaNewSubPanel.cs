/*
 * Runs one gacha sub-panel that sells either a regular gacha (a single-pull entry `one`, plus an
 * optional multi-pull entry `many`) or a time-limited exception exchange offer (`exDbData`).
 * Either setData overload stores its data and then calls updatePriceData, updateBaseData and
 * updateDynamicData in that order. Update repeats updateDynamicData every frame to refresh the
 * free quota and the countdown. Purchases go out as asynchronous requests. Their callbacks log
 * analytics events, update local player data, and show result or shortage popups, whose buy-again
 * and confirm callbacks lead back into this class. The flag isButtonsEnable gates page switches
 * and purchases, and init must run before the dynamic refresh does anything; show calls init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using System;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// The Animator is required because init reads it and show and both page transitions set triggers
/// on it.
/// </summary>
[RequireComponent(typeof(Animator))]
public class UI_GachaNewSubPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned only in init, so show and the page transitions depend on init having run first.
    /// </summary>
    private Animator selfAnimator; //動畫元件

    /// <summary>
    /// Set whenever a page trigger is fired, so it records the page the animator was last sent to,
    /// not whether that animation has finished.
    /// </summary>
    private GachaSubPanelPage m_currentPage;

    public GachaSubPanelPage currentPage
    {
        get { return m_currentPage; }
    }

    /// <summary>
    /// Set by init and cleared when a time-limited offer expires, so the next show runs init again;
    /// updateDynamicData does nothing while this is false.
    /// </summary>
    private bool isInit;

    private Button[] buttonList;
    /// <summary>
    /// The page transitions clear this flag, and only enableAllButtons sets it again; init calls it
    /// and it is public for other callers.
    /// </summary>
    private bool isButtonsEnable;

    //UI GACHA 定沒有記憶功能不用特別紀錄

    //抽卡的資料集
    private GachaExcelEntity one;
    /// <summary>
    /// Optional multi-pull entry; when it is null, OnClick_BuyOne always buys the single pull
    /// directly instead of opening the multi-buy popup.
    /// </summary>
    private GachaExcelEntity many;
    /// <summary>
    /// Gacha to repeat on "buy again". buyGacha sets it and clears exRebuyDbData, and the exchange
    /// callback does the reverse, so at most one of the two is non-null after a purchase.
    /// </summary>
    private GachaExcelEntity rebuyData;
    private ExceptionExchangeDBEntity exDbData;
    private ExceptionExchangeDBEntity exRebuyDbData;

    /// <summary>
    /// Price shown for one pull. For a regular gacha it is the alternative price when
    /// updatePriceData found that price affordable, otherwise the normal gacha price. For an
    /// exchange offer it is the offer's price, and otherwise a zero item. `one` is checked first,
    /// so it wins if both data sets are present.
    /// </summary>
    public ItemDBEntity getOneShowPrice
    {
        get
        {
            if (one != null)
            {
                if (isPayAlternative)
                {
                    return one.alternativePrice;
                }
                else
                {
                    return one.gachaPrice;
                }
            }
            if (exDbData != null)
            {
                return exDbData.subData.price;
            }
            return new ItemDBEntity(0, 0, 0);
        }
    }

    /// <summary>
    /// Passed unchanged to every CheckGachaModeGOP and BuyGachaClientRequest; setData defaults it
    /// to 0.
    /// </summary>
    private int xopId;

    //PAGE 1
    public RectTransform page1; //此sub panel 不同頁面的主節點

    public Text txtP1Tilte; //P1 標題
    public GameObject countDownArea;
    public Text freeAreaText;
    public Text bonusCount;
    public GameObject[] bonusCountBar;


    public Text txtTimeUpperText; //P1 倒數時間上
    public Text txtTimeLowerText; //P1 倒數時間下

    public ItemObject itemP1OneTimeCost; //P1 單抽item
    public Text txtP1OneFree; //P1 文字"免費"
    public Text txtP1OneValue; //P1 一次抽價錢
    public Text txtOwningItemValue; //P1 有幾個道具
    public GameObject reminderP1One; //P1 單抽提醒

    //PAGE 2
    public Image imageBG; //U-Gacha Screem背景切換;
    public Transform chestArea;
    private GameObject chestObject;
    public GameObject areaCurrnetItems;

    public GameObject newHeroObj;

    public Material blingMat;
    public Material raibowMat;

    /// <summary>
    /// Filled in list order with the high-rank rewards of an exchange offer; images left over are
    /// hidden.
    /// </summary>
    public List<Image> heroImageList = new List<Image>();

    /// <summary>
    /// Recomputed by updatePriceData and forwarded to purchase requests and to the multi-buy popup,
    /// so it should be refreshed before any buy.
    /// </summary>
    public bool isPayAlternative;

    /// <summary>
    /// Runs once until isInit is cleared. It localizes every LocalizationText under this object,
    /// inactive ones included (the true argument), caches the buttons and the Animator, and enables
    /// input.
    /// </summary>
    public void init()
    {
        if (!isInit)
        {
            isInit = true;
            LocalizationText[] gets = this.gameObject.GetComponentsInChildren<LocalizationText>(true);
            foreach (LocalizationText text in gets)
            {
                if (text != null)
                {
                    text.replaceText();
                }
            }
            buttonList = this.gameObject.GetComponentsInChildren<Button>(true);
            selfAnimator = this.GetComponent<Animator>();
            enableAllButtons();
        }
    }

    /// <summary>
    /// Calls init first so selfAnimator is assigned before the trigger is set; the panel always
    /// opens on Page1.
    /// </summary>
    public void show()
    {
        init();
        selfAnimator.SetTrigger("Show");
        m_currentPage = GachaSubPanelPage.Page1;
    }

    /// <summary>
    /// The order of calls matters: updatePriceData sets isPayAlternative, which updateDynamicData
    /// then reads through getOneShowPrice.
    /// </summary>
    public void setData(GachaExcelEntity one, GachaExcelEntity many = null, int xopId = 0)
    {
        this.one = one;
        this.many = many;
        this.xopId = xopId;
        updatePriceData();
        updateBaseData();
        updateDynamicData();
    }

    /// <summary>
    /// The new-data result code opens the time chest popup and lights the new-hero badge. Because
    /// the update methods check `one` first, the exchange pricing path only applies when `one` is
    /// null.
    /// </summary>
    public void setData(AquireExceptionExchangeDataResponse response)
    {
        if (response.resultCode == GameOPResultCode.SuccessButExExchangeIsNewData)
        {
            UI_TimeChestPopUp.Instance.Show(response.dbData);
            newHeroObj.SetActive(true);
        }
        else
        {
            newHeroObj.SetActive(false);
        }
        exDbData = response.dbData;
        updatePriceData();
        updateBaseData();
        updateDynamicData();
    }

    /// <summary>
    /// Checks with checkDeletable, without deleting anything, whether the player could pay the
    /// alternative price. For example, an alternative price of 1 ticket with 1 ticket owned
    /// succeeds, so the ticket becomes the shown price.
    /// </summary>
    public void updatePriceData()
    {
        if (one != null)
        {
            DeleteItemGOP alterCheck = new DeleteItemGOP(one.alternativePrice.itemId, one.alternativePrice.quantity);
            GameOPResultCode resultCodeAlter = alterCheck.checkDeletable(DataManager.Instance.GetPlayerData);
            if (resultCodeAlter.IsGeneralSuccsess())
            {
                isPayAlternative = true;
            }
            else
            {
                isPayAlternative = false;
            }
            itemP1OneTimeCost.setItem(getOneShowPrice);
            int itemQuantity = 0;
            if (txtOwningItemValue != null)
            {
                // The owned count and the visibility of the owned-items area are only refreshed
                // when the count text exists in the scene.
                int itemId = 0;
                if (isPayAlternative)
                {
                    itemId = one.alternativePrice.itemId;
                }
                else
                {
                    itemId = one.gachaPrice.itemId;
                }
                itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(itemId);
                if (areaCurrnetItems != null)
                {
                    // Hides the owned-items area when the shown price item is the diamond item,
                    // and shows it for any other item.
                    areaCurrnetItems.SetActive(!(itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID));
                }
            }

            // Skipped when txtOwningItemValue is not assigned in the scene.
            if (txtOwningItemValue != null)
            {
                txtOwningItemValue.text = itemQuantity.ToString();
            }
            // If txtOwningItemValue is unassigned, itemQuantity stays 0, so this reminder stays
            // hidden.
            reminderP1One.SetActive(isPayAlternative && itemQuantity > 0);
        }
        else if (exDbData != null)
        {
            // Exchange offers never use an alternative price, and their reminder is always shown.
            isPayAlternative = false;
            itemP1OneTimeCost.setItem(exDbData.subData.price);
            txtP1OneValue.text = exDbData.subData.price.quantity.ToString();
            reminderP1One.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the visuals that only change with new data: title, bonus count, new-hero badge,
    /// background, chest model, and the exchange offer's price and reward previews.
    /// </summary>
    public void updateBaseData()
    {
        if (one != null)
        {
            txtP1Tilte.text = one.getName;

            // Only these two ids set the bonus count text; any other id keeps the text already
            // there.
            if (one.id == "Gold1")
            {
                bonusCount.text = " X " + GameDefinitions.Instance.GACHA_GOld_BONUS_NUM;
            }
            else if (one.id == "Diamond1")
            {
                bonusCount.text = " X " + GameDefinitions.Instance.GACHA_DIAMOND_BONUS_NUM;
            }


            // PlayerPrefs holds the unlocked pool size saved the last time the info popup was
            // opened. Any difference lights the badge, e.g. saved 12 and now 13. The default of 0
            // lights it for any non-empty pool that was never viewed.
            int heroCount = PlayerPrefs.GetInt(one.id + "_ContentCount", 0);
            if (one.normalGachaPool.getAllUnlockItems(DataManager.Instance.GetPlayerData).Count != heroCount)
            {
                newHeroObj.SetActive(true);
            }
            else
            {
                newHeroObj.SetActive(false);
            }



            if (imageBG != null)
                imageBG.sprite = ImageLoader.LoadOtherPic(one.backgroundName);
            if (chestArea != null)
            {
                if (chestObject != null)
                {
                    // The previous chest is destroyed before a new one is loaded, so repeated
                    // setData calls do not stack chests under chestArea.
                    GameObject.Destroy(chestObject);
                }
                chestObject = UI_PrefabLoader.Load(one.chestObjectName, this.chestArea.gameObject, this.GetType());
                // Only chests that carry EventGachaChest receive the mapped hero.
                if (chestObject.GetComponent<EventGachaChest>() != null && one.mappingHero != null)
                {
                    chestObject.GetComponent<EventGachaChest>().SetHero(one.mappingHero);
                }
            }
        }
        // This is a separate if, not an else, so exchange visuals are also applied when both data
        // sets are present.
        if (exDbData != null)
        {
            itemP1OneTimeCost.setItem(exDbData.subData.price);
            txtP1OneValue.text = exDbData.subData.price.quantity.ToString();
            // Only reward entries whose item rank is above 7 are collected for the hero preview
            // images.
            List<ItemExcelEntity> rule3ItemEntries = new List<ItemExcelEntity>();
            foreach (ExceptionExchangeItemEntry entry in exDbData.gainItemsRule)
            {
                ItemDBEntity item = new ItemDBEntity(entry.itemId, 0, 0);
                if (item.excelData.itemRank > 7)
                {
                    rule3ItemEntries.Add(item.excelData);
                }
            }
            // Each image takes the first remaining collected item and removes it. For example, 2
            // items and 3 images show two items and hide the third. A showMaterial value not
            // matched below leaves the image's previous material in place.
            foreach (Image image in heroImageList)
            {
                if (rule3ItemEntries.Count > 0)
                {
                    image.sprite = ImageLoader.LoadItemPic(rule3ItemEntries[0].itemPic);
                    image.gameObject.SetActive(true);
                    if (rule3ItemEntries[0].showMaterial == ItemShowMaterialType.None)
                    {
                        image.material = null;
                    }
                    else if (rule3ItemEntries[0].showMaterial == ItemShowMaterialType.Bling)
                    {
                        image.material = blingMat;
                    }
                    else if (rule3ItemEntries[0].showMaterial == ItemShowMaterialType.Rainbow)
                    {
                        image.material = raibowMat;
                    }
                    rule3ItemEntries.RemoveAt(0);
                }
                else
                {
                    image.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called every frame by Update, and skipped entirely until init has run. The regular branch
    /// re-runs the mode check on every call.
    /// </summary>
    public void updateDynamicData()
    {
        if (isInit)
        {
            if (one != null)
            {
                countDownArea.SetActive(false);
                CheckGachaModeGOP modeCheck = new CheckGachaModeGOP(one.id, xopId);

                modeCheck.execute(DataManager.Instance.GetPlayerData);
                // In free mode, the price text is cleared in favour of the free label, and both
                // quota texts show freeQuota over freeGachaQuota, e.g. "2/3".
                if (modeCheck.result == GameOPResultCode.GachaModeIsFreeAndFirst ||
                    modeCheck.result == GameOPResultCode.GachaModeIsFree)
                {
                    txtP1OneFree.text = PanelContentExcelManager.GetContentText("Gacha_FreePrice");
                    txtP1OneValue.text = string.Empty;
                    txtTimeUpperText.text = PanelContentExcelManager.GetContentText("Gacha_FreeQuota");
                    txtTimeLowerText.text = freeAreaText.text = modeCheck.gachaDB.freeQuota.ToString() + "/" +
                                                                one.freeGachaQuota.ToString();
                    reminderP1One.SetActive(true);
                    countDownArea.SetActive(false);
                }
                else
                {
                    DateTime dt = modeCheck.gachaDB.freeCooldownTime.Add(one.freeGachaCooldown);

                    TimeSpan st = dt.Subtract(DataManager.Instance.GetPlayerData.synchronizedNowTime);

                    int totalHours = (int)Math.Floor(st.TotalHours);
                    string time = totalHours.ToString("00") + ":" + st.Minutes.ToString("00") + ":" +
                                  st.Seconds.ToString("00");

                    txtP1OneFree.text = string.Empty;

                    // In paid mode, the shown price is the quantity of getOneShowPrice, so it
                    // follows the latest isPayAlternative.
                    txtP1OneValue.text = getOneShowPrice.quantity.ToString();
                }
            }
            // Remaining time equals buyableTime minus the time elapsed since lastCheckTime. For
            // example, 30 minutes buyable with 10 elapsed leaves 20:00.
            if (exDbData != null)
            {
                countDownArea.SetActive(true);
                TimeSpan diffTime = exDbData.excelData.buyableTime -
                                    (DataManager.Instance.GetPlayerData.synchronizedNowTime - exDbData.lastCheckTime);

                // Once the rounded remaining seconds reach 0, the offer is dropped and the panel
                // is deactivated, which stops Update. isInit is reset so the next show initializes
                // again.
                if (Mathf.RoundToInt((float)diffTime.TotalSeconds) <= 0)
                {
                    exDbData = null;
                    this.gameObject.SetActive(false);
                    isInit = false;
                }
                else
                {
                    // Built from the Minutes and Seconds components, e.g. 4 minutes 7 seconds
                    // gives "4:07".
                    txtTimeLowerText.text = diffTime.Minutes.ToString("0") + ":" + diffTime.Seconds.ToString("00");
                }
            }
        }
    }

    #region 按鈕移動

    /// <summary>
    /// Only clears the flag; Button.interactable is not touched, so each handler must check
    /// isButtonsEnable itself.
    /// </summary>
    public void disableAllButtons()
    {
        isButtonsEnable = false;
    }

    public void enableAllButtons()
    {
        isButtonsEnable = true;
    }

    #region 頁面切換動畫

    /// <summary>
    /// Ignored while input is disabled, and disables input again until enableAllButtons is called.
    /// </summary>
    public void Page1ToPage2()
    {
        if (isButtonsEnable)
        {
            disableAllButtons();
            selfAnimator.SetTrigger("P1ToP2");
            m_currentPage = GachaSubPanelPage.Page2;
        }
    }

    public void Page2ToPage1()
    {
        if (isButtonsEnable)
        {
            disableAllButtons();
            selfAnimator.SetTrigger("P2ToP1");
            m_currentPage = GachaSubPanelPage.Page1;
        }
    }

    #endregion

    #region 購買按鈕Callback

    /// <summary>
    /// Reads `one`, so it requires regular gacha data. It buys a single pull directly when the
    /// player owns fewer than 3 heroes, when the pull is free, or when there is no multi-pull
    /// entry; otherwise the multi-buy popup lets the player choose.
    /// </summary>
    public void OnClick_BuyOne()
    {
        if (isButtonsEnable)
        {
            CheckGachaModeGOP modeCheck = new CheckGachaModeGOP(one.id, xopId);
            modeCheck.execute(DataManager.Instance.GetPlayerData);

            if (DataManager.Instance.GetPlayerData.heroDictionary.Count < 3 ||
                modeCheck.result == GameOPResultCode.GachaModeIsFreeAndFirst ||
                modeCheck.result == GameOPResultCode.GachaModeIsFree || many == null)
            {
                buyGacha(one);
            }
            else
            {
                UI_MutipleBuyChestPopUp.Instance.Show(this, one, many, isPayAlternative);
            }
        }
    }

    public void OnClick_BuyEx()
    {
        if (isButtonsEnable)
        {
            buyExGacha();
        }
    }

    /// <summary>
    /// The response arrives asynchronously in BuyExceptionExchangeClientRequestCallBack; the
    /// merchant id comes from the player data.
    /// </summary>
    private void buyExGacha()
    {
        BuyExceptionExchangeClientRequest request = new BuyExceptionExchangeClientRequest(
            DataManager.Instance.GetPlayerData.GetExMerchantID(), BuyExceptionExchangeClientRequestCallBack);
        request.doGopSendRequest();
    }

    /// <summary>
    /// On success it logs a Delete event for the cost and a Gain event for all rewards. It then
    /// logs one Gain event per full hero, with the summon price of that hero's starting star, and
    /// per soul gem, with its quantity. The resource panel is refreshed whether or not the purchase
    /// succeeded.
    /// </summary>
    private void BuyExceptionExchangeClientRequestCallBack(BuyExceptionExchangeResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            Dictionary<DimensionName, string> gachaDic = DataManager.Instance.GetDimensionDic();
            gachaDic.Add(DimensionName.Path, ((int)PathName.TimeSale).ToString());
            gachaDic.Add(DimensionName.GOPName, "BuyExceptionExchangeOperation");
            // Copied before ActionType is added to gachaDic, because Dictionary.Add throws on a
            // duplicate key and each event needs its own ActionType.
            Dictionary<DimensionName, string> deleteGachaDic = new Dictionary<DimensionName, string>(gachaDic);
            deleteGachaDic.Add(DimensionName.ActionType, "Delete");
            List<ItemDBEntity> deleteItems = new List<ItemDBEntity>();
            deleteItems.Add(response.deleteItem);
            Dictionary<MetricName, string> metricDeleteGacha = Utility.GetMetricDicByItemList(deleteItems);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", "Gacha_Time", response.deleteItem.quantity,
                deleteGachaDic, metricDeleteGacha);

            gachaDic.Add(DimensionName.ActionType, "Gain");
            Dictionary<MetricName, string> metricGainGacha = Utility.GetMetricDicByItemList(response.gainItems, true);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", "Gacha_Time", response.deleteItem.quantity,
                gachaDic, metricGainGacha);

            foreach (ItemDBEntity singleData in response.gainItems)
            {
                if (singleData.excelData.itemType == ItemType.FullHero)
                {
                    // Each item gets a fresh copy of gachaDic, so adding itemId never hits a
                    // duplicate key on the next item.
                    Dictionary<DimensionName, string> gachaSingleDic =
                        new Dictionary<DimensionName, string>(gachaDic);

                    int heroId = singleData.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gachaSingleDic.Add(DimensionName.itemId, heroId.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    HeroExcelEntity excelData = HeroExcelManager.Instance.GetDataByID(heroId);
                    HeroStarPriceExcelEntity starData =
                        HeroStarPriceExcelManager.Instance.GetDataByID(excelData.startingStar);

                    metricGainGachaSingle.Add(MetricName.PriceAfter, starData.summonPrice.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", "Gacha_Time", response.deleteItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
                else if (singleData.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gachaSingleDic = new Dictionary<DimensionName, string>(gachaDic);

                    gachaSingleDic.Add(DimensionName.itemId, singleData.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    metricGainGachaSingle.Add(MetricName.PriceAfter, singleData.quantity.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", "Gacha_Time", response.deleteItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
            }
            // Marks the exchange offer as the rebuy target, so buy-again repeats the exchange
            // purchase instead of a gacha.
            exRebuyDbData = response.dbData;
            rebuyData = null;
            UI_NewGachaResultPopUpPanel.ShowOneButtonName showType =
                UI_NewGachaResultPopUpPanel.ShowOneButtonName.BuyOnceButton;
            UI_NewGachaResultPopUpPanel.Instance.Show("Gacha_Start_effect_03", response.gainItems, showType,
                getOneShowPrice, buyAgainCallback, buyConfirmCallback);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }

    /// <summary>
    /// A null gacha is ignored. It records the rebuy target, takes allowType from a fresh mode
    /// check, and picks the callback according to skipAnimation.
    /// </summary>
    public void buyGacha(GachaExcelEntity gacha, bool skipAnimation = false)
    {
        if (gacha != null)
        {
            rebuyData = gacha;
            exRebuyDbData = null;
            CheckGachaModeGOP modeCheck = new CheckGachaModeGOP(gacha.id, xopId);
            modeCheck.execute(DataManager.Instance.GetPlayerData);

            if (skipAnimation)
            {
                BuyGachaClientRequest request = new BuyGachaClientRequest(gacha.id, xopId,
                     modeCheck.allowType, new List<Action>(), isPayAlternative,
                    buyGachaCallbackSkipAnimation);
                request.doGopSendRequest();
            }
            else
            {
                BuyGachaClientRequest request = new BuyGachaClientRequest(gacha.id, xopId,
                    modeCheck.allowType, new List<Action>(), isPayAlternative,
                    buyGachaCallback);
                request.doGopSendRequest();
            }
        }
    }

    /// <summary>
    /// On success it logs the same events as the exchange callback, with a path that depends on the
    /// gacha id. It deducts the cost locally to match the server, and shows the result popup.
    /// Failures lead to a shortage prompt or an alert, and each failure refreshes prices.
    /// </summary>
    private void buyGachaCallback(BuyGachaResponse response)
    {
        bool isHandle = false;
        if (response.result.IsGeneralSuccsess())
        {
            isHandle = true;
            Dictionary<DimensionName, string> gachaDic = DataManager.Instance.GetDimensionDic();
            if (rebuyData.id == "Gold1" || rebuyData.id == "Gold10")
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.MidasChoose).ToString());
            }
            else if (rebuyData.id == "Diamond1" || rebuyData.id == "Diamond10")
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.DiamondChoose).ToString());
            }
            else
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.UGachaChoose).ToString());
            }
            gachaDic.Add(DimensionName.GOPName, "BuyGachaOperation");
            Dictionary<DimensionName, string> deleteGachaDic = new Dictionary<DimensionName, string>(gachaDic);
            deleteGachaDic.Add(DimensionName.ActionType, "Delete");
            List<ItemDBEntity> deleteItems = new List<ItemDBEntity>();
            deleteItems.Add(response.costItem);
            Dictionary<MetricName, string> metricDeleteGacha = Utility.GetMetricDicByItemList(deleteItems);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", rebuyData.id, response.costItem.quantity,
                deleteGachaDic, metricDeleteGacha);

            gachaDic.Add(DimensionName.ActionType, "Gain");
            Dictionary<MetricName, string> metricGainGacha = Utility.GetMetricDicByItemList(response.getItems, true);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                gachaDic, metricGainGacha);


            foreach (ItemDBEntity singleData in response.getItems)
            {
                if (singleData.excelData.itemType == ItemType.FullHero)
                {
                    Dictionary<DimensionName, string> gachaSingleDic =
                        new Dictionary<DimensionName, string>(gachaDic);

                    int heroId = singleData.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gachaSingleDic.Add(DimensionName.itemId, heroId.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    HeroExcelEntity excelData = HeroExcelManager.Instance.GetDataByID(heroId);
                    HeroStarPriceExcelEntity starData =
                        HeroStarPriceExcelManager.Instance.GetDataByID(excelData.startingStar);

                    metricGainGachaSingle.Add(MetricName.PriceAfter, starData.summonPrice.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
                else if (singleData.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gachaSingleDic = new Dictionary<DimensionName, string>(gachaDic);

                    gachaSingleDic.Add(DimensionName.itemId, singleData.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    metricGainGachaSingle.Add(MetricName.PriceAfter, singleData.quantity.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
            }

            // The rebuy target becomes the gacha the server reports next, so buy-again and the
            // result popup use that entry rather than the one just bought.
            rebuyData = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(response.updateGachaData.gachaId);

            DeleteItemGOP delete = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
            delete.execute(DataManager.Instance.GetPlayerData);

            // A gacha with gachaTimes of 1 or less maps to button value 0 and anything larger to
            // 1, e.g. a 10-pull gives 1.
            UI_NewGachaResultPopUpPanel.ShowOneButtonName showType =
                (UI_NewGachaResultPopUpPanel.ShowOneButtonName)(rebuyData.gachaTimes <= 1 ? 0 : 1);

            UI_NewGachaResultPopUpPanel.Instance.Show(rebuyData.displayAnimation, response, showType, getOneShowPrice,
                buyAgainCallback, buyConfirmCallback, rebuyData.mappingHero);
        }
        else if (response.result == GameOPResultCode.NoSufficentItems)
        {
            if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
            {
                isHandle = true;
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                    new Action(this.showMidasAfterResponseConfirm),
                    new Action(this.showMidasAfterResponseCancel),
                    PanelContentExcelManager.GetContentText("Gacha_GoMidas"));
            }
            else if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
            {
                isHandle = true;
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                    new Action(this.showPaymentAfterResponseConfirm),
                    new Action(this.showPaymentAfterResponseCancel),
                    PanelContentExcelManager.GetContentText("Gacha_GoPayment"));
            }
            else
            {
                isHandle = true;
                TextAlertSystem.Instance.Show(response.result);
            }
            updatePriceData();
        }

        // Covers any result that is neither a success nor a shortage.
        if (!isHandle)
        {
            TextAlertSystem.Instance.Show(response.result);
            updatePriceData();
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }

    /// <summary>
    /// Matches buyGachaCallback for logging and cost deduction, but it also grants the rewards
    /// locally and shows a summary popup instead of the result animation. It keeps the current
    /// rebuy target, and it always refreshes prices at the end.
    /// </summary>
    private void buyGachaCallbackSkipAnimation(BuyGachaResponse response)
    {
        bool isHandle = false;
        if (response.result.IsGeneralSuccsess())
        {
            isHandle = true;
            Dictionary<DimensionName, string> gachaDic = DataManager.Instance.GetDimensionDic();
            if (rebuyData.id == "Gold1" || rebuyData.id == "Gold10")
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.MidasChoose).ToString());
            }
            else if (rebuyData.id == "Diamond1" || rebuyData.id == "Diamond10")
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.DiamondChoose).ToString());
            }
            else
            {
                gachaDic.Add(DimensionName.Path, ((int)PathName.UGachaChoose).ToString());
            }
            gachaDic.Add(DimensionName.GOPName, "BuyGachaOperation");
            Dictionary<DimensionName, string> deleteGachaDic = new Dictionary<DimensionName, string>(gachaDic);
            deleteGachaDic.Add(DimensionName.ActionType, "Delete");
            List<ItemDBEntity> deleteItems = new List<ItemDBEntity>();
            deleteItems.Add(response.costItem);
            Dictionary<MetricName, string> metricDeleteGacha = Utility.GetMetricDicByItemList(deleteItems);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", rebuyData.id, response.costItem.quantity,
                deleteGachaDic, metricDeleteGacha);

            gachaDic.Add(DimensionName.ActionType, "Gain");
            Dictionary<MetricName, string> metricGainGacha = Utility.GetMetricDicByItemList(response.getItems, true);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                gachaDic, metricGainGacha);


            foreach (ItemDBEntity singleData in response.getItems)
            {
                if (singleData.excelData.itemType == ItemType.FullHero)
                {
                    Dictionary<DimensionName, string> gachaSingleDic =
                        new Dictionary<DimensionName, string>(gachaDic);

                    int heroId = singleData.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gachaSingleDic.Add(DimensionName.itemId, heroId.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    HeroExcelEntity excelData = HeroExcelManager.Instance.GetDataByID(heroId);
                    HeroStarPriceExcelEntity starData =
                        HeroStarPriceExcelManager.Instance.GetDataByID(excelData.startingStar);

                    metricGainGachaSingle.Add(MetricName.PriceAfter, starData.summonPrice.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
                else if (singleData.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gachaSingleDic = new Dictionary<DimensionName, string>(gachaDic);

                    gachaSingleDic.Add(DimensionName.itemId, singleData.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());

                    Dictionary<MetricName, string> metricGainGachaSingle = new Dictionary<MetricName, string>();
                    metricGainGachaSingle.Add(MetricName.PriceAfter, singleData.quantity.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity,
                        gachaSingleDic, metricGainGachaSingle);
                }
            }

            DeleteItemGOP delete = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
            delete.execute(DataManager.Instance.GetPlayerData);

            bool isExistHero = false;
            Dictionary<int, ItemDBEntity> dic = new Dictionary<int, ItemDBEntity>();
            foreach (ItemDBEntity data in response.getItems)
            {
                // The summary entry is a new ItemDBEntity, so changing its quantity later leaves
                // the response items untouched.
                ItemDBEntity item = new ItemDBEntity(data.itemId, data.quantity, 0);
                if (data.excelData.itemType == ItemType.FullHero)
                {
                    int heroId = data.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    // Ownership is checked before this item's GainItemGOP runs, so it reflects
                    // heroes held before this item was granted. An already owned hero is listed as
                    // a fixed count of that hero's soul gems.
                    if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
                    {
                        HeroExcelEntity excelData = HeroExcelManager.Instance.GetDataByID(heroId);
                        item = new ItemDBEntity(excelData.soulGemItemId,
                        GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO, 0);
                        isExistHero = true;
                    }
                }

                GainItemGOP gain = new GainItemGOP(data);
                gain.execute(DataManager.Instance.GetPlayerData);

                // Entries with the same item id are merged, e.g. two soul-gem entries of 5 each
                // become one entry of 10.
                if (!dic.ContainsKey(item.itemId))
                {
                    dic.Add(item.itemId, item);
                }
                else
                {
                    dic[item.itemId].quantity += item.quantity;
                }
            }
            string addSoulGemString = PanelContentExcelManager.GetContentText("ArenaWin_RewardGain");
            // The duplicate-hero note is appended only when at least one gained hero was already
            // owned.
            if (isExistHero)
            {
                addSoulGemString += string.Format(PanelContentExcelManager.GetContentText("GetItem_SomeHeroTransform"), GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);

            }

            UI_GetItemPopUp.Instance.Show(dic, addSoulGemString);
        }
        else if (response.result == GameOPResultCode.NoSufficentItems)
        {
            if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
            {
                isHandle = true;
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                    new Action(this.showMidasAfterResponseConfirm),
                    new Action(this.showMidasAfterResponseCancel),
                    PanelContentExcelManager.GetContentText("Gacha_GoMidas"));
            }
            else if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
            {
                isHandle = true;
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                    new Action(this.showPaymentAfterResponseConfirm),
                    new Action(this.showPaymentAfterResponseCancel),
                    PanelContentExcelManager.GetContentText("Gacha_GoPayment"));
            }
        }

        if (!isHandle)
        {
            TextAlertSystem.Instance.Show(response.result);
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        updatePriceData();
    }

    /// <summary>
    /// The yes/no popup is hidden before the Midas popup opens.
    /// </summary>
    public void showMidasAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide();
        UI_MidasHandPopUp.Instance.Show(true);
    }

    public void showMidasAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide();
    }

    /// <summary>
    /// The yes/no popup is hidden before the payment popup opens on its sale page.
    /// </summary>
    public void showPaymentAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide();
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
    }

    public void showPaymentAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide();
    }

    /// <summary>
    /// Hides the result panel with false and repeats whichever purchase was last recorded; the buy
    /// methods keep at most one rebuy target set.
    /// </summary>
    private void buyAgainCallback()
    {
        if (rebuyData != null)
        {
            UI_NewGachaResultPopUpPanel.Instance.Hide(false);
            buyGacha(rebuyData);
        }
        if (exRebuyDbData != null)
        {
            UI_NewGachaResultPopUpPanel.Instance.Hide(false);
            buyExGacha();
        }
    }

    /// <summary>
    /// Prices are refreshed before the result panel closes, so the cost shown reflects the items
    /// just spent.
    /// </summary>
    private void buyConfirmCallback()
    {
        updatePriceData();
        UI_NewGachaResultPopUpPanel.Instance.Hide();
    }

    #endregion

    #region 資訊

    /// <summary>
    /// Clears the badge and saves the current unlocked pool size under the same key updateBaseData
    /// reads, so the badge stays off until the pool size changes.
    /// </summary>
    public void onClickInfo()
    {
        newHeroObj.SetActive(false);
        if (one != null)
        {
            PlayerPrefs.SetInt(one.id + "_ContentCount", one.normalGachaPool.getAllUnlockItems(DataManager.Instance.GetPlayerData).Count);
            UI_GachaInfoPopUp.Instance.Show(one);
        }
        if (exDbData != null)
        {
            UI_GachaInfoPopUp.Instance.Show(exDbData);
        }
    }

    #endregion

    #endregion

    // Update is called once per frame
    public void Update()
    {
        // Unity calls this every frame while the component is enabled, which keeps the free quota
        // and the countdown current.
        updateDynamicData();
    }
}
