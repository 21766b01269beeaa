/*
 * Shows the current month's daily sign-in sheet and claims the day's bonus. On show it caches the
 * player data and calls RenewData. RenewData builds one SignInItem per entry of the month's bonus
 * table, fills the claimable count and, unless suppressed, sends a claim request when today's
 * bonus is not yet got. Tapping an item either opens the detail popup or, for the current
 * unclaimed day, sends the same claim request. The server reply goes to callback, which shows the
 * reward popup and refreshes; on failure it refreshes without auto-claiming and shows an alert.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// 簽到方塊面板按鈕
/// </summary>
public class UI_SignInSheetPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; while it is null, Instance asks UI_MainUIManager for
    /// the panel instead.
    /// </summary>
    private static UI_SignInSheetPopUpPanel m_instance;
    public Transform itemArea;

    public GameObject contentPopUp;
    public Text getBonusCount;//x物品可領取
    public Image contentIcon;
    public Image contentFrame;
    public Text contentName;
    public Text level;
    public Text description;
    public Text signInContent;//本月每日登入送！連續登入可獲得更多獎勵！

    PlayerData pd;
    SortedDictionary<int, DailyBonusExcelEntity> bonusList;
    List<System.Action> actionList;
    List<GameObject> objectList;
    /// <summary>
    /// True only during the refresh inside a failed-claim callback, so that refresh does not send
    /// another claim.
    /// </summary>
    bool suppressAutoSign;

    public static UI_SignInSheetPopUpPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (UI_SignInSheetPopUpPanel)UI_MainUIManager.Instance.tryGetInstance<UI_SignInSheetPopUpPanel>();
            }
            return m_instance;
        }
    }


    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        resetAllPopUp();

        if (actionList == null)
        {
            actionList = new List<Action>();
        }
        if (bonusList == null)
        {
            bonusList = new SortedDictionary<int, DailyBonusExcelEntity>();
        }
        setText();
        objectList = ListTool.resetList(objectList);
        // Built from the synchronized server year and month and replaced on every refresh;
        // callback indexes it by dailyBonusCount, so it reads the table from the last refresh.
        bonusList = DailyBonusExcelManager.Instance.getDataListByYM(DataManager.Instance.GetPlayerData.synchronizedNowTime.Year, DataManager.Instance.GetPlayerData.synchronizedNowTime.Month);
        foreach (KeyValuePair<int, DailyBonusExcelEntity> kv in bonusList)
        {
            // CreateItemObject /instantiate object
            GameObject g = UI_PrefabLoader.Load(PrefabName.DailyBonusItem, itemArea.gameObject, this.GetType());
            SignInItem item = g.GetComponent<SignInItem>();
            item.init(kv.Value);
            item.setCallback(onClick_SingIn);
            objectList.Add(g);
        }

        // pd must already be set by OnShow or showContentPopUp. While today's bonus is unclaimed,
        // the shown count is one less than dailyBonusCount: with dailyBonusCount 5 and nothing
        // claimed today the text reads 4, and after the claim it reads 5.
        if (!pd.playerDBEntity.isNormalDailyBonusGot)
        {
            getBonusCount.text = (pd.playerDBEntity.dailyBonusCount - 1).ToString();
        }
        else
        {
            getBonusCount.text = (pd.playerDBEntity.dailyBonusCount).ToString();
        }
        // This runs on every RenewData except the refresh after a failed claim, and callback calls
        // RenewData again. The loop stops once isNormalDailyBonusGot turns true or a claim fails.
        if (!suppressAutoSign)
        {
            checkAutoSign();
        }
    }

    public void checkAutoSign()
    {
        if (!DataManager.Instance.GetPlayerData.playerDBEntity.isNormalDailyBonusGot)
        {
            // Looks up the table entry whose day equals dailyBonusCount; if this month has no such
            // entry, no request is sent and nothing else happens.
            DailyBonusExcelEntity excel = DailyBonusExcelManager.Instance.getDataByYMD(DataManager.Instance.GetPlayerData.synchronizedNowTime.Year, DataManager.Instance.GetPlayerData.synchronizedNowTime.Month, DataManager.Instance.GetPlayerData.playerDBEntity.dailyBonusCount);
            //sendRequestToGetDailyBonus
            GetDailyBonusClientRequest new_GetDailyBonusClientRequest;
            if (excel != null)
            {
                // The request carries the entry's own year, month and dayCount, and its reply goes
                // to callback.
                new_GetDailyBonusClientRequest = new GetDailyBonusClientRequest(excel.year, excel.month, excel.dayCount, callback);
                new_GetDailyBonusClientRequest.doGopSendRequest();
            }
        }
    }
    public void setText()
    {
        signInContent.text = PanelContentExcelManager.GetContentText("SignIn_Explain");
    }


    protected override void OnShow()
    {
        base.OnShow();

        pd = DataManager.Instance.GetPlayerData;

        RenewData();

    }

    protected override void OnHide()
    {
        // Lets NewContentReminder recheck the sign-in state before the panel closes.
        NewContentReminder.Instance.checkSignIn();
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void resetAllPopUp()
    {
        contentPopUp.SetActive(false);
    }

    public void onClickRuleButton()
    {
        resetAllPopUp();
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.DailyBonus);
    }

    public void showContentPopUp(int id, SignInItem si)
    {
        resetAllPopUp();
        DailyBonusExcelEntity excelItem = si.excelData;
        pd = DataManager.Instance.GetPlayerData;
        // The detail popup opens for any day except the current unclaimed one. With
        // dailyBonusCount 3 and no claim today, tapping day 2 or 4 shows details, while tapping
        // day 3 sends the claim request.
        if ((id != pd.playerDBEntity.dailyBonusCount) || ((id == pd.playerDBEntity.dailyBonusCount) && pd.playerDBEntity.isNormalDailyBonusGot))
        {
            Sprite s, f;
            // Details always come from the entry's normalItem, and the level text is hidden for
            // these rewards.
            ImageLoader.LoadItemPicAandFrame(excelItem.normalItem.excelData.itemPic, excelItem.normalItem.excelData.rankExcelEntity.rankPic, out s, out f);
            contentIcon.sprite = s;
            contentFrame.sprite = f;
            contentName.text = excelItem.normalItem.excelData.getName;
            description.text = excelItem.normalItem.getDisplayString;
            level.gameObject.SetActive(false);
            contentPopUp.SetActive(true);
        }
        else
        {
            DateTime now = pd.synchronizedNowTime;
            // Sends the claim for the current dailyBonusCount, using the same reply handler as the
            // automatic claim.
            GetDailyBonusClientRequest new_GetDailyBonusClientRequest = new GetDailyBonusClientRequest(now.Year, pd.synchronizedNowTime.Month, pd.playerDBEntity.dailyBonusCount, callback);
            new_GetDailyBonusClientRequest.doGopSendRequest();
        }
    }

    public void hideContentPopUp()
    {
        contentPopUp.SetActive(false);
    }

    public void closeGainGiftPopUp()
    {
        RenewData();
    }

    void callback(GetDailyBonusResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            List<ItemDBEntity> getItemList = new List<ItemDBEntity>();
            if (response.normalItem != null && response.normalItem.quantity > 0)
            {
                getItemList.Add(response.normalItem);
            }
            if (response.VIPItem != null && response.VIPItem.quantity > 0)
            {
                getItemList.Add(response.VIPItem);
            }                
            string label = PanelContentExcelManager.GetContentText("GetRewardTitle");
            // Shows the reward popup from the table built by the last refresh, before RenewData
            // rebuilds the sheet and may auto-claim again.
            UI_DailyConfirmOnlyPopUpPanel.Instance.Show(bonusList[pd.playerDBEntity.dailyBonusCount]);
            RenewData();
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else
        {
            // The flag is cleared right after the refresh so that later opens and refreshes try
            // the automatic claim again; the alert appears after the sheet is redrawn.
            suppressAutoSign = true;
            RenewData();
            suppressAutoSign = false;
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    void onClick_SingIn(SignInItem sitem)
    {
        this.showContentPopUp(sitem.id, sitem);
    }
}
