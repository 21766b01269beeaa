/*
 * Drives the guild rival screen. Show opens a partial resource panel and requests season data from
 * the server. The reply, or a call to UpdateSeasonData, stores the rounds and redraws the round
 * state and countdown, the bonus rules, the win rewards, the self info, the history and the first
 * tab. A failed reply or empty data shows an alert and returns to the previous UI config.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Photon;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_Guild_RivalPanel : MultiUIPanelBase
{
  /// <summary>
  /// m_subPanel and m_tabs are matched by index in switchSubPanel.
  /// </summary>
  public List<MultiUIPanelBase> m_subPanel = new List<MultiUIPanelBase>();
  public List<UI_GuildPanelTabs> m_tabs = new List<UI_GuildPanelTabs>();
  private static UI_Guild_RivalPanel m_instance;
  [SerializeField]
  private GameObject m_CountObject;
  [SerializeField]
  private UI_XOperation_Timer m_CountDown;
  [SerializeField]
  private Text m_RoundInfoText;
  [SerializeField]
  private Text m_CountDownInfoText;
  [SerializeField]
  private GridLayoutGroup m_gridBonusItem;
  [SerializeField]
  private GridLayoutGroup m_gridBonusRuleGrid;
  [SerializeField]
  private UI_GuildRival_SelfInfoPanel m_selfInfo;
  [SerializeField]
  private UI_GuildRival_History_SubPanel m_historySubPanel;
  [SerializeField]
  private UI_GuildRival_MessageBoardInfoPanel m_messageBoardInfo;
  /// <summary>
  /// Round data keyed by int; SortedDictionary enumerates Values in ascending key order, which the
  /// round selection below depends on.
  /// </summary>
  private SortedDictionary<int, RivalSingleRoundData> m_seasonData;

  public static UI_Guild_RivalPanel Instance
  {
    get
    {
      if ((UnityEngine.Object) UI_Guild_RivalPanel.m_instance == (UnityEngine.Object) null)
        UI_Guild_RivalPanel.m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_Guild_RivalPanel>();
      return UI_Guild_RivalPanel.m_instance;
    }
  }

  public override void Initialize()
  {
    base.Initialize();
  }

  public override void Show(bool playAnimation = true)
  {
    List<int> showTypes = new List<int>();
    showTypes.Add(1);
    showTypes.Add(2);
    showTypes.Add(5);
    UI_PartialResourcePanel.Instance.Show(showTypes, false);
    // The request is only sent here; the panel shows at once and fills in its content when
    // OnGetRivalData runs.
    this.GetRivalData();
    base.Show(true);
  }

  private void Awake()
  {
    UI_Guild_RivalPanel.m_instance = this;
  }

  private void OnDestroy()
  {
    UI_Guild_RivalPanel.m_instance = (UI_Guild_RivalPanel) null;
  }

  private void GetRivalData()
  {
    new GetGuildRivalDataClientRequest((List<Action>) null, new Action<GetGuildRivalDataResponse>(this.OnGetRivalData)).doSendRequest();
  }

  private void OnGetRivalData(GetGuildRivalDataResponse response)
  {
    if (response.resultCode.IsGeneralSuccsess())
    {
      this.UpdateSeasonData(response.seasonData);
    }
    else
    {
      TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
      UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
  }

  public void UpdateSeasonData(SortedDictionary<int, RivalSingleRoundData> seasonData)
  {
    // Null or empty data alerts and navigates back, so RefreshData always has at least one round
    // to choose from.
    if (seasonData != null && seasonData.Count > 0)
    {
      this.m_seasonData = seasonData;
      this.RefreshData();
    }
    else
    {
      TextAlertSystem.Instance.Show(GameOPResultCode.NoGuildRivalData, 1.5f);
      UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
  }

  private void RefreshData()
  {
    // Selects the first round that is not final in key order, or the last round if every round is
    // final. Example: rounds 1 final, 2 final, 3 not final gives 3. Since the data is non-empty,
    // one of the two lookups always returns a round.
    RivalSingleRoundData data = Enumerable.FirstOrDefault<RivalSingleRoundData>(this.m_seasonData.Values, (Func<RivalSingleRoundData, bool>) (r => !r.roundRecord.rivalRound.isFinal));
    if (data == null)
      data = Enumerable.LastOrDefault<RivalSingleRoundData>(this.m_seasonData.Values, (Func<RivalSingleRoundData, bool>) (r => r.roundRecord.rivalRound.isFinal));
    this.setRivalStateAndTimeCount();
    this.setRivalRule(data);
    this.setRivalReward(data);
    this.m_selfInfo.setSelfInfo(data);
    this.m_historySubPanel.SetData(this.m_seasonData);
    this.switchSubPanel(0);
  }

  private void setRivalStateAndTimeCount()
  {
    // A throwaway operation used only to drive the countdown timer; each branch below sets its
    // working time judger.
    XOperationBase data = new XOperationBase();
    data.isEnable = true;
    data.isDisplayTime = true;
    data.strConstraintList = "no";
    data.strDisplayTimeJudger = "AlwaysOpen";
    RivalSingleRoundData roundData = Enumerable.FirstOrDefault<RivalSingleRoundData>(this.m_seasonData.Values, (Func<RivalSingleRoundData, bool>) (r => !r.roundRecord.rivalRound.isFinal));
    if (roundData == null)
    {
      roundData = Enumerable.LastOrDefault<RivalSingleRoundData>(this.m_seasonData.Values, (Func<RivalSingleRoundData, bool>) (r => r.roundRecord.rivalRound.isFinal));
      // If every round is final and the latest one matches the last entry of the season's round
      // table, the season is over and the countdown is hidden.
      if (roundData.roundRecord.rivalRoundKey == Enumerable.Last<KeyValuePair<int, XOperation_RivalRound>>((IEnumerable<KeyValuePair<int, XOperation_RivalRound>>) roundData.roundRecord.rivalRound.rivalSeason.roundExtendTable).Value.ID)
      {
        this.m_CountObject.SetActive(false);
        this.m_RoundInfoText.text = PanelContentExcelManager.GetContentText("Guild_Rival_SeasonEnd");
      }
      else
      {
        // Otherwise it finds the round after the current one: the flag is set on the match, and
        // the next entry is taken. Example: table IDs 10, 11, 12 with current 11 gives 12. If the
        // match is the last entry, nothing is set.
        XOperation_RivalRound operationRivalRound = null;
        bool currentRoundFound = false;
        using (Dictionary<int, XOperation_RivalRound>.ValueCollection.Enumerator enumerator = roundData.roundRecord.rivalRound.rivalSeason.roundExtendTable.Values.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            XOperation_RivalRound current = enumerator.Current;
            if (currentRoundFound)
            {
              operationRivalRound = current;
              break;
            }
            if (current.ID == roundData.roundRecord.rivalRoundKey)
              currentRoundFound = true;
          }
        }
        if (operationRivalRound != null)
        {
          // Counts down to the next round's time window while the match is pending.
          data.strWorkingTimeJudger = operationRivalRound.roundTimeJudger.originString;
          this.m_CountDown.setData(data);
          string str = PanelContentExcelManager.GetContentText("Guild_Rival_RoundEndInfo");
          // Shows rounds received over rounds in the season. Example: 2 stored rounds in a 5-round
          // table gives "2/5".
          this.m_RoundInfoText.text = string.Format(str, (object) (this.m_seasonData.Count.ToString() + "/" + (object) roundData.roundRecord.rivalRound.rivalSeason.roundExtendTable.Count));
          this.m_CountDownInfoText.text = PanelContentExcelManager.GetContentText("Guild_Rival_WaitForMatch");
        }
      }
    }
    else
    {
      this.m_CountObject.SetActive(true);
      // If the current synchronized time is outside the active round's window, the method returns
      // after showing the count object and leaves the texts unchanged.
      if (!roundData.roundRecord.rivalRound.roundTimeJudger.isAvalibleInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime))
        return;
      data.strWorkingTimeJudger = roundData.roundRecord.rivalRound.roundTimeJudger.originString;
      this.m_CountDown.setData(data);
      string str = PanelContentExcelManager.GetContentText("Guild_Rival_RoundInfo");
      // The round number is the round's position among the stored rounds plus one. Example: the
      // third stored round of a 5-round table gives "3/5".
      this.m_RoundInfoText.text = string.Format(str, (object) (Enumerable.ToList<RivalSingleRoundData>((IEnumerable<RivalSingleRoundData>) this.m_seasonData.Values).IndexOf(roundData) + 1).ToString() + "/" + (object) roundData.roundRecord.rivalRound.rivalSeason.roundExtendTable.Count);
      this.m_CountDownInfoText.text = PanelContentExcelManager.GetContentText("Guild_Rival_WaitForSettle");
    }
  }

  /// <summary>
  /// Rebuilds the reward grid with one ItemObject prefab per win reward item of the selected round.
  /// </summary>
  private void setRivalReward(RivalSingleRoundData roundData)
  {
    MultiUIPanelBase.DestroyAllChildGameObject(((Component) this.m_gridBonusItem).gameObject);
    using (List<Dorvimex.Game.Entity.ItemDBEntity>.Enumerator enumerator = roundData.roundRecord.rivalRound.rivalExcel.winReward.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        Dorvimex.Game.Entity.ItemDBEntity current = enumerator.Current;
        GameObject gameObject = UI_PrefabLoader.Load(PrefabName.ItemObject, ((Component) this.m_gridBonusItem).gameObject, this.GetType());
        ItemObject component = gameObject.GetComponent<ItemObject>();
        component.setItem(current);
        component.setDisplayParameter(true, true, true, true);
        component.setCallback((Action<ItemObject>) null, new Action<ItemObject>(this.onDown_Item), new Action<ItemObject>(this.onUp_Item));
      }
    }
  }

  /// <summary>
  /// Lists one bonus rule row per buff parameter. Parameters whose hero property type equals the
  /// season's compare type are skipped.
  /// </summary>
  private void setRivalRule(RivalSingleRoundData roundData)
  {
    MultiUIPanelBase.DestroyAllChildGameObject(((Component) this.m_gridBonusRuleGrid).gameObject);
    using (Dictionary<string, float>.Enumerator enumerator = roundData.roundRecord.rivalRound.rivalExcel.buffParams.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        KeyValuePair<string, float> current = enumerator.Current;
        if (DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetDataByID(current.Key).propertyType != roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType)
        {
          GameObject gameObject = UI_PrefabLoader.Load(PrefabName.GuildRival_BonusRuleItem, ((Component) this.m_gridBonusRuleGrid).gameObject, this.GetType());
          gameObject.GetComponent<GuildRival_BonusRuleItem>().SetData(current.Key, current.Value);
        }
      }
    }
  }

  /// <summary>
  /// Anchors the reward tooltip to the pressed icon, offering Right, Left, the icon's center and
  /// screen center as sides; onUp_Item closes it on release.
  /// </summary>
  private void onDown_Item(ItemObject itemObj)
  {
    Dorvimex.Game.Entity.ItemDBEntity item = itemObj.item;
    RectTransform component = ((Component) itemObj).GetComponent<RectTransform>();
    NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
    content.item = item;
    NewToolTip.instance.Show(component, (NewToolTipContent) content, new List<ToolTipSide>()
    {
      ToolTipSide.Right,
      ToolTipSide.Left,
      ToolTipSide.CenterOfRect,
      ToolTipSide.CenterOfScreen
    });
  }

  private void onUp_Item(ItemObject itemObj)
  {
    NewToolTip.instance.closeAll();
  }

  public void btnOnClick_ShowRule()
  {
    UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.GuildRival);
  }

  /// <summary>
  /// Shows the sub-panel at index and hides the others. The selected tab gets Switch(false) and all
  /// other tabs get Switch(true). An index outside the range hides every sub-panel.
  /// </summary>
  public void switchSubPanel(int index)
  {
    for (int i = 0; i < this.m_subPanel.Count; ++i)
    {
      if (i == index)
        this.m_subPanel[i].Show(false);
      else
        this.m_subPanel[i].Hide(false);
    }
    for (int i = 0; i < this.m_tabs.Count; ++i)
    {
      if (i == index)
        this.m_tabs[i].Switch(false);
      else
        this.m_tabs[i].Switch(true);
    }
  }

  private enum RivalState
  {
    WAIT_FOR_RIVAL_START,
    WAIT_FOR_RIVAL_END,
    RIVAL_SEASON_END,
  }
}
