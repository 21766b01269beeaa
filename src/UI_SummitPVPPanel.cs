/*
 * Runs the summit arena screen. When it is shown, it sends a start request if the player's
 * isHyperArena flag is false, or asks straight for opponents once summitPvPcd has run out; either
 * way it then lays out the defence team. The opponent response fills currentOpponent and
 * recordList, which refreshEnemy and refreshRecord turn into opponent cards and up to three record
 * items. Update redraws the attack cooldown and daily count every frame, shows a pending daily
 * talent popup once, and locks the refresh button while summitPvPcd is positive. Fight power is
 * summed in coroutines that wait one frame per hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;


public class UI_SummitPVPPanel : MultiUIPanelBase {

    private static UI_SummitPVPPanel m_instance;
    public static UI_SummitPVPPanel Instance {
        get {
            // Looked up lazily through the main UI manager. Awake also sets it, and OnDestroy
            // clears it so a destroyed panel is not handed out again.
            if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitPVPPanel>();
            return m_instance;
        }
    }

    public Text txtPower;

    public Text talentQuantity;
    public Text diamondQuantity;
    public Text todayCountText;
    public Text remainTime;
    public Text noRecordRemind;
    public Text refreshCd;

    public GameObject recordArea;

    public Button refreshButton;

    /// <summary>
    /// Each entry shows three heroes of the defence team. showPlayerHeroTeam indexes this list by
    /// group, so it needs at least one entry per started group of three.
    /// </summary>
    public List<NewToolTip_SummitPVPHeroTeam> heroTeamList = new List<NewToolTip_SummitPVPHeroTeam>();
    /// <summary>
    /// Paired by index with currentOpponent. refreshEnemy reads currentOpponent[i] for every slot
    /// here, so it is only called when currentOpponent has at least this many entries.
    /// </summary>
    public List<UI_SummitArenaOpponent> uiOpponents = new List<UI_SummitArenaOpponent>();

    List<PlayerArenaData> currentOpponent = new List<PlayerArenaData>();
    List<SummitArenaRecordDBEntity> recordList = new List<SummitArenaRecordDBEntity>();

    List<GameObject> recordObject = new List<GameObject>();

    void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

	// Use this for initialization
	void Start () {
		
	}

    #region MultiPanelBase
    public override void Initialize() {
		base.Initialize();
    }
    #endregion

    protected override void OnShow() {
        base.OnShow();

        // A player whose arena has not started yet goes through the start request, whose callback
        // then fetches opponents. While the cooldown is still positive, no request is sent and the
        // opponents already on screen stay.
        if (!DataManager.Instance.GetPlayerData.playerDBEntity.isHyperArena) {
            firstTimeStart();
        } else if (DataManager.Instance.summitPvPcd <= 0) {
            onStartHyperArenaCallback();
        }

        showPlayerHeroTeam();
    }

    public void firstTimeStart() {
        StartHyperArena_ClientRequest requestOP = new StartHyperArena_ClientRequest(onStartHyperArenaCallback);
        requestOP.doGopSendRequest();
        
    }

    public void showPlayerHeroTeam() {
        HeroTeamDBEntity hDBE;

        // Without a HyperArenaDefence team the panel navigates back instead of drawing anything.
        if (DataManager.Instance.GetPlayerData.getHeroTeam(out hDBE, HeroTeamType.HyperArenaDefence)) {
            float fightPower = 0;

            int teamIndex = 0;
            int sublSet = 0;

            List<HeroDBEntity> calcList = new List<HeroDBEntity>();

            List<HeroDBEntity> tempTeam = null;

            foreach (HeroDBEntity hero in hDBE.getHeroList(DataManager.Instance.GetPlayerData)) {

                // Heroes are split into groups of three. With 7 heroes, sublSet 0, 3 and 6 open
                // new groups of sizes 3, 3 and 1. Each finished group is handed to its widget when
                // the next group opens, and the last one after the loop.
                if (sublSet % 3 == 0) {
                    if (tempTeam != null) {
                        heroTeamList[teamIndex - 1].setHeroTeam(tempTeam);
                    }
                    ++teamIndex;
                    tempTeam = new List<HeroDBEntity>();
                }

                tempTeam.Add(hero);
                ++sublSet;
                calcList.Add(hero);
            }

            if (tempTeam != null) {
                heroTeamList[teamIndex - 1].setHeroTeam(tempTeam);
            }

            StartCoroutine(delayCalcPower(calcList));
        } else {
            UI_MainUIManager.Instance.GoBackPreviousConfig();
        }
    }

    /// <summary>
    /// Waits one frame before each hero, so the power lookups are spread across frames. The text is
    /// only set at the end, and the "0" format rounds it, for example 1234.6 becomes "1235".
    /// </summary>
    public IEnumerator delayCalcPower(List<HeroDBEntity> calcList) {
        float fightPower = 0;
        foreach (HeroDBEntity hero in calcList) {
            yield return null;
            fightPower += hero.getFightPower(DataManager.Instance.GetPlayerData);
        }

        txtPower.text = fightPower.ToString("0");
    }

    public void refreshEnemy() {
        for (int i = 0; i < uiOpponents.Count; i++) {
            // Copies the opponent's fields into the card data. heroTeam gets the Key of every
            // arenaDefendTeam entry, in iteration order.
            PlayerSummitArenaData tempEnemy = new PlayerSummitArenaData() {
                nickName = currentOpponent[i].nickName,
                picName = currentOpponent[i].picName,
                playerKey = currentOpponent[i].playerKey,
                talentQuantity = currentOpponent[i].talentQuantity,
                exp = currentOpponent[i].exp,
                hyperArenaDefendTime = currentOpponent[i].hyperArenaDefendTime
            };

            foreach (var q in currentOpponent[i].arenaDefendTeam) {
                tempEnemy.heroTeam.Add(q.Key);
            }

            uiOpponents[i].data = tempEnemy;

            StartCoroutine(delaySetEnemyFightPower());

            // The challenge button of each card routes back to onClick_AttackOpponenet with that
            // card.
            uiOpponents[i].onChallengeCallback = onClick_AttackOpponenet;
        }
    }

    /// <summary>
    /// Starts each card's setFightPower coroutine one frame after the previous one.
    /// </summary>
    public IEnumerator delaySetEnemyFightPower() {
        for (int i = 0; i < uiOpponents.Count; i++) {
            yield return null;
            StartCoroutine(uiOpponents[i].setFightPower());
        }
    }

    public void refreshRecord() {
        // The list of spawned record items is replaced by what ListTool.resetList returns before
        // new items are loaded.
        recordObject = ListTool.resetList(recordObject);
        // At most the first three records are shown. With 5 records showAmount stays 3, with 2 it
        // drops to 2, and with 0 only the no-record hint is shown.
        int showAmount = 3;

        if (recordList.Count < 3) {
            showAmount = recordList.Count;
        }

        if (showAmount == 0) {
            noRecordRemind.gameObject.SetActive(true);
        } else {
            noRecordRemind.gameObject.SetActive(false);
        }

        for (int i = 0; i < showAmount; i++) {

            GameObject g = UI_PrefabLoader.Load(PrefabName.PVPRecord_SItem, recordArea, GetType());
            recordObject.Add(g);
            g.GetComponent<PVPRecord_SItem>().init(recordList[i]);
        }
    }

    public void refreshTime() {
        // The cooldown ends at the last attack time plus the VIP level's cooldown. The rest is
        // printed with TimeSpan's ToString, for example "00:12:30", and "00:00:00" once that end
        // has passed.
        DateTime tempEndTime = DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaAttackTime + DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCd;

        if (tempEndTime > DataManager.Instance.GetPlayerData.synchronizedNowTime) {
            remainTime.text = (tempEndTime - DataManager.Instance.GetPlayerData.synchronizedNowTime).ToString();
        } else {
            remainTime.text = new TimeSpan(0, 0, 0).ToString();
        }

        // Remaining attacks are the VIP daily allowance minus attacks used, clamped at zero. With
        // an allowance of 5 and 7 used, this shows "0/5".
        int attackCount = Mathf.Max(0, DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCount - DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaAttackCount);

        todayCountText.text = attackCount.ToString() + "/" + DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCount.ToString();
    }

    public void refreshPlayerBasicData() {
        talentQuantity.text = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity.ToString();
        diamondQuantity.text = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_DIAMOND_ID].quantity.ToString();
    }
    /// <summary>
    /// Set by setGetDailyPopup and used by the next Update, which shows the talent popup and then
    /// resets both, so each call gives one popup.
    /// </summary>
    bool isDaily;
    int dailyGet;

    public void setGetDailyPopup(int getAmount) {

        isDaily = true;
        dailyGet = getAmount;
    }

    #region OnClickMethod

    public void onClick_AttackOpponenet(UI_SummitArenaOpponent opponent) {

        // An opponent that defended within the last three hours is protected. If it defended at
        // 10:00 and it is now 12:30, 2.5 hours is under 3, so an alert shows for 1.5 seconds and
        // nothing opens.
        if (DataManager.Instance.GetPlayerData.synchronizedNowTime - opponent.data.hyperArenaDefendTime < new TimeSpan(3, 0, 0)) {
            TextAlertSystem.Instance.Show(GameOPResultCode.HyperArenaOpponentUnderProtect, 1.5f);
            return;
        }

        UISceneConfig config = new UISceneConfig();

        // Opens the team arrange panel in attack mode with the chosen opponent's data, together
        // with the back-page panel.
        config.addWidgetConfig(UI_SummitTeamArrangePanel.Instance.CreateConfig(UI_SummitTeamArrangePanel_Type.AttackEnemy, opponent.data));
        config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());

        UI_MainUIManager.Instance.switchPanels(config, true);
    }

    public void onClick_GoToDefenceTeam() {
        UISceneConfig config = new UISceneConfig();

        // Defence mode carries no opponent, so the data passed is null.
        config.addWidgetConfig(UI_SummitTeamArrangePanel.Instance.CreateConfig(UI_SummitTeamArrangePanel_Type.DefenceTeam, null));
        config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
        UI_MainUIManager.Instance.switchPanels(config, true);
    }

    public void onClick_ShowRecord() {
        UI_PVPRecordPopup.Instance.Show(recordList);
    }

    public void onClickRefreshButton() {
        // Goes straight to the opponent request and skips the start request. Update keeps the
        // button non-interactable while the cooldown is positive.
        onStartHyperArenaCallback();
    }

    public void onClickGoPurchaseButton() {
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
    }

    public void onClickRuleButton() {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.pvp2);
    }
    #endregion

    #region SFS calllback

    public void onStartHyperArenaCallback() {

        // The cooldown is set before the request goes out. Update then disables refresh and shows
        // the countdown, and OnShow skips further requests while it is positive.
        DataManager.Instance.summitPvPcd = 10;

        GetHyperArenaOpponent_ClientRequest requestOP = new GetHyperArenaOpponent_ClientRequest(onGetOpponentCallback);
        requestOP.DoGOP_SendRequest(false);
    }

    public void onGetOpponentCallback(GetHyperArenaOpponentResponse response) {
        if (response.result == GameOPResultCode.Success) {

            // Only a successful response replaces opponents and records and writes the talent
            // count into the player's item dictionary.
            currentOpponent = response.opponentList;
            recordList = response.record;

            DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity = response.talentQuantity;
        }

        // Runs on failure too, then using the previous opponents and records; the opponents are
        // refreshed only when the list fills every slot.
        if (currentOpponent.Count >= uiOpponents.Count) refreshEnemy();
        refreshRecord();
        refreshPlayerBasicData();

    }
    #endregion



	// Update is called once per frame
	void Update () {
        refreshTime();

        if (isDaily) {
            ItemDBEntity itemDBE = new ItemDBEntity(GameDefinitions.Instance.ITEM_TALENT_ID, dailyGet, 0);
            List<ItemDBEntity> itemList = new List<ItemDBEntity>();
            itemList.Add(itemDBE);
            UI_GetItemPopUp.Instance.Show(itemList);

            isDaily = false;
            dailyGet = 0;
        }

        if (DataManager.Instance.summitPvPcd > 0) {
            // Rounded up, so 3.2 seconds left shows "4".
            refreshCd.text = Mathf.CeilToInt(DataManager.Instance.summitPvPcd).ToString();
            refreshButton.interactable = false;
        } else {
            // Once the cooldown is over, the button label becomes the localized change-opponent
            // text.
            refreshCd.text = PanelContentExcelManager.GetContentText("Arena_ChangeOpponent");
            refreshButton.interactable = true;
        }
        
	}
}
