/*
 * Mercenary popup with a tab for the player's own mercenaries and a tab for all of them. Showing
 * it takes the player data, and RenewData resets both row lists and requests the own mercenaries.
 * getMyMencenaryResponse then loads a row for each entry that passes the hero check. The all tab
 * reorders the tabs around the background and requests every mercenary, and setAllMercenary builds
 * the rows. Choosing a hero opens a yes-or-no dialog, and confirming sends an add request whose
 * callback shows success and reloads. Every request uses the one shared actionList.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_MercenaryPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_MercenaryPopUp m_instance;
    public static UI_MercenaryPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }

    public GameObject mercenaryPrefab;
    public Transform mercenaryArea;
    public List<GameObject> mercenaryList;
    private int mercenaryNum = 1;
    private int allMercenaryNum = 10;
    public GameObject mercenaryResult;
    public GameObject background;
    public GameObject myTag;
    public GameObject allTag;
    public GameObject allMercenary;
    public GameObject allMercenaryPrefab;
    public Transform allMercenaryArea;

    public GameObject myMercenary;
    private PlayerData pd;
    private List<GameObject> allMercenaryList;
    /// <summary>
    /// Shared callback list. RenewData creates it anew, while confirmSend and onClickAllTag clear
    /// it and add their own handler.
    /// </summary>
    private List<System.Action> actionList;
    private HeroDBEntity selectHero;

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
        // Both row lists are reset before the request goes out. The own tab is made visible, so
        // showing the popup always starts there.
        ListTool.resetList(mercenaryList);
        ListTool.resetList(allMercenaryList);
        actionList = new List<Action>();
        actionList.Add(getMyMencenaryResponse);
        GetMyMercenaryClientRequest req = new GetMyMercenaryClientRequest(actionList);
        req.doGopSendRequest();
        mercenaryResult.SetActive(false);
        allMercenary.SetActive(false);
        myMercenary.SetActive(true);
    }

    public void setAllMercenary()
    {
        // allMercenaryList is replaced with the value resetList returns before new rows are added
        // to it.
        allMercenaryList = ListTool.resetList(allMercenaryList);
        int createdCount = 0;

        if (DataManager.Instance.allMercenaryData != null)
        {
            // allMercenaryData maps a key to a list, and each list element gets its own row built
            // with that key. Two keys with 3 and 2 entries give 5 rows.
            foreach (var item in DataManager.Instance.allMercenaryData)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    var singleAllItem = UI_PrefabLoader.Load(PrefabName.AllyMercenaryListItem, allMercenaryArea.gameObject, GetType());

                    allMercenaryList.Add(singleAllItem);
                    singleAllItem.GetComponent<AllMercenaryDetail>().init(item.Key, item.Value[i]);
                    // createdCount counts the created entries but is never read afterwards.
                    createdCount += 1;
                }
            }
        }

        allMercenary.SetActive(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        pd = DataManager.Instance.GetPlayerData;
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();   
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    void Start() { }

    void Update() { }

    public void onClickRuleButton()
    {
        ((MultiUIPanelBase)UI_RulePopUpPanel.Instance).Show();
    }

    public void confirmSend()
    {
        // Closes the confirm dialog through its background handler before the request is sent.
        UI_YesOrNoPopUp.Instance.BlackBackground_OnClick();

        // Any handler left from an earlier request is dropped so only sendHeroResponse is queued.
        actionList.Clear();
        actionList.Add(sendHeroResponse);
        AddMercenaryClientRequest req = new AddMercenaryClientRequest(selectHero, actionList);
        req.doGopSendRequest();
    }

    public void cancelSend()
    {
        UI_YesOrNoPopUp.Instance.BlackBackground_OnClick();
    }

    public void onClickSendButton()
    {
    }

    public void onClickHero(int id)
    {
        // selectHero is kept for confirmSend. The id must be a key in heroDictionary.
        selectHero = pd.heroDictionary[id];
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, confirmSend, cancelSend, "123");
        // The icon picker is closed after the confirm dialog is opened.
        UI_SelectIconPopUp.Instance.BlackBackground_OnClick();
    }

    public void onClickFallbackButton()
    {
        mercenaryResult.SetActive(true);
    }

    public void onClickFallbackConfirmButton()
    {
        mercenaryResult.SetActive(false);
    }

    public void onClickMyTag()
    {
        allMercenary.SetActive(false);
        myMercenary.SetActive(true);
        // The chosen tab moves to the index after the background and the other tab to the index
        // before it. Later siblings draw on top in Unity UI, so the chosen tab draws over the
        // background.
        int backgroundIndex = background.transform.GetSiblingIndex();
        myTag.transform.SetSiblingIndex(backgroundIndex + 1);
        allTag.transform.SetSiblingIndex(backgroundIndex - 1);
    }

    public void onClickAllTag()
    {
        // allMercenary is not set active here; setAllMercenary shows it when the response arrives.
        myMercenary.SetActive(false);
        int backgroundIndex = background.transform.GetSiblingIndex();
        myTag.transform.SetSiblingIndex(backgroundIndex - 1);
        allTag.transform.SetSiblingIndex(backgroundIndex + 1);
        actionList.Clear();
        actionList.Add(getAllMercenaryRes);
        GetAllMercenaryClientRequest req = new GetAllMercenaryClientRequest(actionList);
        req.doGopSendRequest();
    }

    public void onClickAllIcon()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.GuildMemberHeroDetail);
    }

    public void getMyMencenaryResponse()
    {
        ListTool.resetList(mercenaryList);
        var mercenaryDic = GetMyMercenaryClientRequest.res;
        foreach (var item in mercenaryDic)
        {
            //雇主users一定會有這個hero id的data對照才行
            if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(item.Value.heroId))
            {
                var iconPicAdress = DataManager.Instance.GetPlayerData.heroDictionary[item.Key].rankEntity.heroIcon;
                var framePicAdress = DataManager.Instance.GetPlayerData.heroDictionary[item.Key].rankDataEntity.framePic;
                // Gold earned and time kept are both measured against the player's synchronized
                // time.
                int gold = item.Value.totalMercenaryReturnGold(DataManager.Instance.GetPlayerData.synchronizedNowTime);
                var time = item.Value.getMercenaryKeepTime(DataManager.Instance.GetPlayerData.synchronizedNowTime);
                var mercenaryPanel = UI_PrefabLoader.Load(PrefabName.MyMercenaryListItem, mercenaryArea.gameObject, GetType());

                mercenaryList.Add(mercenaryPanel);
                mercenaryPanel.GetComponent<MercenaryList>().init(iconPicAdress, framePicAdress, gold, time);
            }
        }
    }

    public void sendHeroResponse()
    {   
        TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f);
        // RenewData resets the lists, returns to the own tab and fetches again, so the added
        // mercenary is listed.
        RenewData();
    }

    public void getAllMercenaryRes()
    {
        setAllMercenary();
    }
}
