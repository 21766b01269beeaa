/*
 * Drives the arena panel: the player's arena rank progress and next-rank bonus items, the defence
 * team and its summed power, the opponent list, the remaining fight quota, the rechallenge
 * countdown and the time to the next season update. Server callbacks and button handlers mostly
 * just set shouldInit or should_refreshOpponentData, and Update consumes those flags. On the first
 * display, Update runs initUI and then refreshes the opponent and self data in the same frame.
 * Showing the panel either starts the arena, fetches opponents, or reuses the opponent list that
 * DataManager already holds.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_PvPPanel : MultiUIPanelBase
{
    /// <summary>
    /// Set when opponent data is ready but the UI hasn't been built yet; Update then runs initUI
    /// once and clears it.
    /// </summary>
    private bool shouldInit = false;
    /// <summary>
    /// True once initUI has run. It gates the per-frame countdowns and decides whether a new
    /// opponent reply only refreshes or triggers a full init.
    /// </summary>
    private bool isUIInitial = false;

    #region elo rank control
    public readonly static Color eloTop = new Color(0.8f, 0.7058824f, 0.9882353f);
    public readonly static Color eloBottom = new Color(0.31764707f, 0.2784314f, 0.87058824f);

    private static UI_PvPPanel m_instance = null;
    /// <summary>
    /// Falls back to asking UI_MainUIManager when Awake hasn't registered an instance. OnDestroy
    /// clears the field, so a destroyed panel is not returned.
    /// </summary>
    public static UI_PvPPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PvPPanel>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    #region elements
    public Text txtArenaCurrent;
    public Text txtArenaMax;
    public Text txtArenaNext;
    public Text txtArenaNextMeta;
    public Image imgArenaExpBar;
    public Image imgArenaRankBack;
    public Image imgArenaRankFront;

    public Text txtSeasonDate;
    public Text txtYourTeamPower;

    public GameObject objNextBonus;
    public GridLayoutGroup gridBonusItem;

    public ItemObject refreshCurrencyItem;
    public ItemObject merchantCurrencyItem;

    public Text txtRamainTimes;
    public Text txtMaxTimes;

    public GameObject objRefightArea;
    public Text txtRechallengeTime;

    public Text txtCurrencyCost;

    public List<TeamArrangePanel_SItem> uiHeroes = new List<TeamArrangePanel_SItem>();
    public List<UI_ArenaOpponent> uiOpponents = new List<UI_ArenaOpponent>();
    #endregion

    /// <summary>
    /// Set by initUI, by the opponent callback and by the refresh button. Update then redraws the
    /// opponents and the player's own rank data together.
    /// </summary>
    private bool should_refreshOpponentData = false;
    /// <summary>
    /// The opponent list behind uiOpponents. It is always read from DataManager, never taken from a
    /// response object.
    /// </summary>
    private ListOfPlayerArenaData opponentData;

    private void Start()
    {
        isUIInitial = false;
    }

    private void Update()
    {
        // The countdowns tick only after initUI, so they never run before the first display.
        if (isUIInitial)
        {
            updateRechallengeData();
            updateSeasonDate();
        }

        // This check comes before the refresh check, so the flag that initUI sets is consumed
        // later in the same frame.
        if (shouldInit)
        {
            shouldInit = false;
            isUIInitial = true;

            initUI();
        }

        if (should_refreshOpponentData)
        {
            should_refreshOpponentData = false;
            refreshOpponentData();
            refreshSelfData();
        }
    }

    #region initializer

    public override void Initialize()
    {
        base.Initialize();

        setText();

        // Both currency items are built from just their item id plus two zero fields, to show
        // which currency each one is.
        refreshCurrencyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0));
        merchantCurrencyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_ARENA_POINT_ID, 0, 0));
    }

    protected override void OnShow()
    {
        base.OnShow();

        // A negative arenaExp sends StartArena first. Its callback then requests opponents, so the
        // UI is built only after the opponent reply succeeds.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp < 0)
        {
            isUIInitial = false;

            StartArena_ClientRequest req = new StartArena_ClientRequest(onCallbackStartArena);
            req.DoGOP_SendRequest();
        }
        else
        {
            // Reuses the opponent list that DataManager already holds, and asks the server only
            // when there is none.
            opponentData = DataManager.Instance.getCurrentArenaOpponent();
            if (opponentData != null)
            {
                shouldInit = true;
            }
            else
            {
                requestServerForArenaOpponent();
            }
        }
    }

    private void initUI()
    {
        // The opponent callbacks are wired before any opponent slot is filled.
        foreach (var uiOpponent in uiOpponents)
        {
            uiOpponent.onChallengeCallback = onClickOpponenetChallenge;
            uiOpponent.onInformationCallback = onClickOpponenetInformation;
        }

        refreshTeamData();
        should_refreshOpponentData = true;

        refreshCooldownData();
    }

    public void setText()
    {

    }
    public void setElo(int data, Text rankText)
    {
        //as requested, the color are set to be purple type all the time
        rankText.gameObject.GetComponent<Gradient>().topColor = eloTop;
        rankText.gameObject.GetComponent<Gradient>().bottomColor = eloBottom; 
    }
    #endregion

    #region data client/server

    public void refreshSelfData()
    {
        //圖片
        String picName = DataManager.Instance.GetPlayerData.playerDBEntity.picName;
        Sprite img = ImageLoader.LoadPlayerIcon(picName);

        //階級
        ArenaRankLevelData rankLevelData = DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData;

        txtArenaCurrent.text = rankLevelData.currentExp.ToString();

        imgArenaRankBack.sprite = ImageLoader.LoadOtherPic(rankLevelData.excelEntity.picBack);
        imgArenaRankFront.sprite = ImageLoader.LoadOtherPic(rankLevelData.excelEntity.picFront);

        // At the last level there is no next target, so the max and remaining texts are cleared,
        // the bar is shown full and the bonus block is hidden.
        if (rankLevelData.hasNextLevel)
        {
            txtArenaNextMeta.gameObject.SetActive(true);

            txtArenaMax.text = "/" + rankLevelData.nextLevelExp.ToString();
            txtArenaNext.text = (rankLevelData.nextLevelExp - rankLevelData.currentExp).ToString();
            // For example, currentExp 30 and nextLevelExp 120 show "/120" and a remaining "90",
            // and the bar is filled to 0.25.
            imgArenaExpBar.fillAmount = (float)rankLevelData.currentExp / (float)rankLevelData.nextLevelExp;

            objNextBonus.SetActive(true);

            // Old bonus items are destroyed before the grid is refilled, so repeated refreshes
            // don't stack duplicates.
            DestroyAllChildGameObject(gridBonusItem.gameObject);

            // The bonus items come from the rank one level above the current one. Each gets the
            // press-and-release tooltip handlers.
            ArenaRankExcelEntity nextRankData = ArenaRankExcelManager.Instance.getDataFromLevel(rankLevelData.level + 1);
            if (nextRankData.enteringBonus != null)
            {
                foreach (var item in nextRankData.enteringBonus)
                {
                    var itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, gridBonusItem.gameObject, this.GetType());
                    var itemScript = itemObj.GetComponent<ItemObject>();

                    itemScript.setItem(item);

                    itemScript.setDisplayParameter(true, true, true, true);
                    itemScript.setCallback(onClick: null, onPointerDown: onDown_Item, onPointerUp: onUp_Item);
                }
            }
        }
        else
        {
            txtArenaNextMeta.gameObject.SetActive(false);

            txtArenaMax.text = string.Empty;
            txtArenaNext.text = string.Empty;
            imgArenaExpBar.fillAmount = 1;

            objNextBonus.SetActive(false);
        }
    }

    void refreshTeamData()
    {
        HeroTeamDBEntity team;
        // Reads defence team slot 0. With no team, nothing here is updated, and the previous hero
        // views and power text stay.
        DataManager.Instance.GetPlayerData.getHeroTeam(out team, HeroTeamType.ArenaDefence, 0);

        if (team != null)
        {
            List<HeroDBEntity> heroList = team.getHeroList(DataManager.Instance.GetPlayerData);

            float power = 0;
            // Heroes fill uiHeroes in list order, so the hero list must not be longer than
            // uiHeroes. Unused slots are left as they were.
            for (int i = 0; i < heroList.Count; i++)
            {
                uiHeroes[i].SetInformation(heroList[i], TeamArrangePanel_SItem.ShowType.Common);
                uiHeroes[i].ActiveSelectHint(false);

                power += heroList[i].getFightPower(DataManager.Instance.GetPlayerData);
            }

            // Power is summed as a float and printed without decimals, so 1234.6 shows as 1235.
            txtYourTeamPower.text = power.ToString("0");
        }
    }
    public void refreshOpponentData()
    {
        int index = 0;
        // Slot i shows opponent i. With 3 opponents and 5 slots, the last two slots are hidden;
        // opponents beyond the slot count are not shown.
        foreach (var uiOpponent in uiOpponents)
        {
            if (index < opponentData.list.Count)
            {
                uiOpponents[index].setVisible(true);
                uiOpponents[index].playerArenaData = opponentData.list[index];
            }
            else
            {
                uiOpponents[index].setVisible(false);
            }
            index++;
        }
    }

    public void refreshCooldownData()
    {
        // Shows the stored quota and the diamond cost. In this class it runs only from initUI, so
        // these texts are not refreshed every frame.
        txtRamainTimes.text = DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota.ToString();
        txtCurrencyCost.text = GameDefinitions.Instance.ARENA_RELEASE_COOLDOWN_DIAMOND_COST.ToString();
    }
    private void updateRechallengeData()
    {
        // The countdown shows only while the player has quota and a cooldown is still running.
        // Otherwise the refight area is hidden.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota > 0)
        {
            TimeSpan ts = DataManager.Instance.GetPlayerData.getNextArenaFightCooldown();
            if (ts.TotalSeconds > 0)
            {
                objRefightArea.SetActive(true);

                // Minutes are the floored total minutes and are not wrapped at the hour. So 125
                // minutes 7 seconds shows "125:07", and 75 seconds shows "01:15".
                string m = Math.Floor(ts.TotalMinutes).ToString("00");
                string s = ts.Seconds.ToString("00");
                txtRechallengeTime.text = m + ":" + s;                
            }
            else
            {
                objRefightArea.SetActive(false);
            }
        }
        else
        {
            objRefightArea.SetActive(false);
        }
    }
    private void updateSeasonDate()
    {
        DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;

        DorvimexTuple<DateTime, string> tuple1 = null;
        // Looks for the first season update event from now onward. If there is none, the date text
        // is emptied.
        bool wasVaild = GameDefinitions.Instance.ARENA_SEASON_UPDATE_TIME.getFirstEvent(now, DateTime.MaxValue,
                                                                                        out tuple1);
        if (wasVaild)
        {
            TimeSpan ts = tuple1.item1.Subtract(now);

            // When the event is more than an hour away, days and hours are shown with the hour
            // count raised by one: 2 days 3 hours 20 minutes passes "2" and "4". Otherwise the
            // minutes and seconds left are passed.
            if (ts.TotalHours > 1)
            {
                string a = PanelContentExcelManager.GetContentText("Arena_SeasonDate_DayHour");
                a = string.Format(a, ts.Days.ToString(), (1 + ts.Hours).ToString());

                txtSeasonDate.text = a;
            }
            else
            {
                string a = PanelContentExcelManager.GetContentText("Arena_SeasonDate_MinuteSecond");
                a = string.Format(a, ts.Minutes.ToString(), ts.Seconds.ToString());

                txtSeasonDate.text = a;
            }
        }
        else
        {
            txtSeasonDate.text = string.Empty;
        }
    }

    #endregion

    #region clickevents
    private void onCallbackStartArena()
    {
        // After starting the arena, the UI counts as not built, so the opponent reply runs a full
        // initUI.
        isUIInitial = false;

        requestServerForArenaOpponent();
    }

    private void requestServerForArenaOpponent()
    {
        GetArenaOpponent_ClientRequest req =
            new GetArenaOpponent_ClientRequest(onCallbackGetArenaOpponent);
        req.DoGOP_SendRequest();
    }

    private void onCallbackGetArenaOpponent(GetArenaOpponentResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // On success, the list is re-read from DataManager. An already built UI only
            // refreshes, otherwise a full init runs on the next Update. On failure, the error is
            // shown and the panel navigates back.
            opponentData = DataManager.Instance.getCurrentArenaOpponent();

            if (isUIInitial)
            {
                should_refreshOpponentData = true;
            }
            else
            {
                shouldInit = true;
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);

            UI_MainUIManager.Instance.GoBackPreviousConfig();
        }
    }

    public void onDown_Item(ItemObject itemObj)
    {
        ItemDBEntity itemEntity = itemObj.item;
        RectTransform itemPosition = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemEntity;

        NewToolTip.instance.Show(itemPosition, content,
           new List<ToolTipSide>() { ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen});
    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    public void btnOnClick_ShowRule()
    {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.PvP);
    }

    public void btnOnClick_LeaderBoard()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Ranking, true);

    }

    public void btnOnClick_FightRecord()
    {
        TextAlertSystem.Instance.Show(GameOPResultCode.SystemNotAvalible);
    }

    public void btnOnClick_ArenaMerchant()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.PVPShop, true);
        
    }

    public void btnOnClick_AdjustDefendTeam()
    {
        HeroTeamDBEntity teamArena;
        DataManager.Instance.GetPlayerData.getHeroTeam(out teamArena, HeroTeamType.ArenaDefence, 0);

        // Opens team arrangement for the defence team, with an empty PlayerArenaData as the
        // opponent.
        ArenaFightData arenaFightData = new ArenaFightData(new PlayerArenaData(), teamArena , 0);

        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, fightData: arenaFightData);
    }

    public void btnOnClick_RefreshOpponent()
    {
        // Takes the next cached opponent list. When none is cached or it is empty, new opponents
        // are requested from the server.
        opponentData = DataManager.Instance.getNextArenaOpponent();

        if (opponentData == null || opponentData.list.Count == 0)
        {
            requestServerForArenaOpponent();
        }
        else
        {
            should_refreshOpponentData = true;
        }
    }

    public void btnOnClick_ReleaseCooldown()
    {
        ArenaRelaseCooldown_ClientRequest req = new ArenaRelaseCooldown_ClientRequest(handleRelaseCooldownCallback);
        req.DoGOP_SendRequest();
    }

    public void handleRelaseCooldownCallback(ArenaRelaseCooldownResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // Success only renews the resources panel; Update redraws the countdown from player
            // data each frame.
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);

            // Only this season-update result also leaves the panel. Other failures just show the
            // alert.
            if (response.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate)
            {
                UI_MainUIManager.Instance.GoBackPreviousConfig();
            }
        }
    }

    void onClickOpponenetChallenge(UI_ArenaOpponent opponent)
    {
        // Cooldown is checked before quota, so when both apply, only the cooldown alert is shown.
        if (DataManager.Instance.GetPlayerData.getNextArenaFightCooldown().TotalSeconds > 0)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.ArenaFightIsOnCooldown);
        }
        else if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota <= 0)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.ArenaFightHasNoQuota);
        }
        else
        {
            HeroTeamDBEntity teamMe;
            // An attack uses ArenaAttack team slot 0, paired with the chosen opponent's data, on
            // the team arrangement panel.
            DataManager.Instance.GetPlayerData.getHeroTeam(out teamMe, HeroTeamType.ArenaAttack, 0);

            ArenaFightData arenaFightData = new ArenaFightData(opponent.playerArenaData, teamMe, 0);

            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, fightData: arenaFightData);
        }
    }

    void onClickOpponenetInformation(UI_ArenaOpponent opponent)
    {
        UI_OpponentInfoPopUp.Instance.Show(true);
        UI_OpponentInfoPopUp.Instance.setData(opponent.playerArenaData);
    }
    #endregion
}
