/*
 * Shows the current hero's skills as a grid of items that can be held for a tooltip or upgraded,
 * and updates the skill-point state and buy button every frame. Item indices link each item to its
 * skill through two dictionaries, which are rebuilt on each RenewData and looked up by the item
 * callbacks. An upgrade stores the pressed item and sends a raise-level request. On success it
 * plays an animation on that item, refreshes the skills in place and asks UI_HeroDetailPanel to
 * renew. Buying skill points goes through a confirmation popup that requires VIP level 2.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_HeroDetailSubPanel_SkillUp : MultiUIPanelBase
{
    public ScrollRect ScrollView;

    public GameObject Grid;

    public Button BuySkillPointButton;

    /// <summary>
    /// Content key looked up through PanelContentExcelManager when skill points are full. The other
    /// two names are passed to the yes-or-no popup.
    /// </summary>
    public string SkillPointIsFullContentName;

    public string BuySkillPointContentName;

    public string RequireVIPLevelContentName;

    /// <summary>
    /// A fresh copy of the hero fetched from player data by id, not the detail panel's object.
    /// </summary>
    private HeroDBEntity m_currentHero;

    /// <summary>
    /// Both dictionaries are keyed by item index and created in Initialize, so RenewData and the
    /// callbacks rely on Initialize having run.
    /// </summary>
    private Dictionary<int, HeroSkillDBEntity> m_indexToSkillDataDict;

    private Dictionary<int, HeroDetailPanel_SkillUp_SItem> m_indexToSItemDict;

    /// <summary>
    /// None is only the reset value; updateSkillRemainPointText always replaces it with FullPoint
    /// or CoolDown.
    /// </summary>
    private SkillTimeHintState timeHintState = SkillTimeHintState.None;
    public enum SkillTimeHintState
    {
        None,
        FullPoint,
        CoolDown
    }

    /// <summary>
    /// The item whose upgrade request is pending; skillUpSuccessAction reads it to place the
    /// animation.
    /// </summary>
    private HeroDetailPanel_SkillUp_SItem skillTempObject;
    public override void Initialize()
    {
        m_indexToSkillDataDict = new Dictionary<int, HeroSkillDBEntity>();

        m_indexToSItemDict = new Dictionary<int, HeroDetailPanel_SkillUp_SItem>();

        base.Initialize();
    }

    protected override void OnShow()
    {
        // The scroll view is stopped and the grid is moved back to its origin before refreshing,
        // so a reopened panel does not keep its old scroll motion or offset.
        StopScrollView(ScrollView);

        resetGrid();

        base.OnShow();
        
        RenewData();
    }

    private void resetGrid()
    {
        if (Grid == null)
        {
            return;
        }

        RectTransform gridRect = Grid.GetComponent<RectTransform>();
        if (gridRect != null)
        {
            gridRect.anchoredPosition3D = Vector3.zero;
        }
    }
    
    public override void RenewData()
    {
        base.RenewData();

        timeHintState = SkillTimeHintState.None;

        renewCurrentHero();

        setSkillPointText();

        setScrollViewItem();
    }

    void renewCurrentHero()
    {
        HeroDBEntity nowHero = UI_HeroDetailPanel.Instance.CurrentHero;
        int heroId = nowHero.heroId;
        m_currentHero = DataManager.Instance.GetPlayerData.getOneHero(heroId);
    }

    /// <summary>
    /// Runs RefreshSkillPointGOP on the shared player data before skillPointQuota is read. Through
    /// updateSkillRemainPointText, this runs every frame.
    /// </summary>
    private void setSkillPointText()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        RefreshSkillPointGOP op = new RefreshSkillPointGOP();
        op.execute(playerData);
        int currentSkillPoint = playerData.playerDBEntity.skillPointQuota;
    }

    private void setScrollViewItem()
    {
        if (m_currentHero == null || Grid == null)
        {
            return;
        }

        // The items and both maps are rebuilt from scratch, so indices match positions in the
        // hero's current skill list.
        ClearGrid();

        if (m_indexToSkillDataDict.Count > 0)
        {
            m_indexToSkillDataDict.Clear();
        }
        if (m_indexToSItemDict.Count > 0)
        {
            m_indexToSItemDict.Clear();
        }

        List<HeroSkillDBEntity> skillList =
            m_currentHero.getAllSkills(DataManager.Instance.GetPlayerData);

        for (int i = 0; i < skillList.Count; i++)
        {
            HeroSkillDBEntity newSkill = skillList[i];

            GameObject newObject = UI_PrefabLoader.Load(PrefabName.HeroDetailPanel_SkillUp_SItem, Grid, GetType());
            // An item that fails to load is skipped, so its index has no entry in either map.
            if (newObject != null)
            {
                HeroDetailPanel_SkillUp_SItem sItem = newObject.GetComponent<HeroDetailPanel_SkillUp_SItem>();
                sItem.m_Index = i;
                // Press shows the tooltip and release closes it; skillUpAction receives the item
                // index back when an upgrade is requested.
                sItem.SetAction(skill_OnPointerDownAction, skill_OnPointerUpAction);
                sItem.SetInformation(m_currentHero, newSkill, skillUpAction);
                
                if (!m_indexToSkillDataDict.ContainsKey(sItem.m_Index))
                {
                    m_indexToSkillDataDict.Add(sItem.m_Index, newSkill);
                }
                if (!m_indexToSItemDict.ContainsKey(sItem.m_Index))
                {
                    m_indexToSItemDict.Add(sItem.m_Index, sItem);
                }
            }
        }
    }

    /// <summary>
    /// Passes Left, then CenterOfScreen, as the tooltip side choices. An index with no skill entry
    /// shows nothing.
    /// </summary>
    private void skill_OnPointerDownAction(GameObject sItemObj, int index)
    {
        HeroSkillDBEntity skillEntity = getSkillData(index);
        if (skillEntity != null)
        {
            RectTransform itemRect = sItemObj.GetComponent<RectTransform>();

            var skillContent = NewToolTip.instance.getContent<NewToolTipContent_Skill>();
            skillContent.skill = skillEntity;

            NewToolTip.instance.Show(itemRect, skillContent, new List<ToolTipSide>()
                                                             {
                                                                ToolTipSide.Left, 
                                                                ToolTipSide.CenterOfScreen
                                                             });
        }
    }

    private HeroSkillDBEntity getSkillData(int index)
    {
        if (m_indexToSkillDataDict.ContainsKey(index))
        {
            return m_indexToSkillDataDict[index];
        }

        return null;
    }

    private HeroDetailPanel_SkillUp_SItem getSkillSItem(int index)
    {
        if (m_indexToSItemDict.ContainsKey(index))
        {
            return m_indexToSItemDict[index];
        }

        return null;
    }

    private void skill_OnPointerUpAction(GameObject sItemObj, int index)
    {
        NewToolTip.instance.closeAll();
    }

    /// <summary>
    /// skillData is not null-checked, so the index must be in m_indexToSkillDataDict, which holds
    /// for items created by setScrollViewItem.
    /// </summary>
    void skillUpAction(int index, GameObject sItemObj)
    {
        skillTempObject = sItemObj.GetComponent<HeroDetailPanel_SkillUp_SItem>();
        HeroSkillDBEntity skillData = getSkillData(index);

        int heroId = m_currentHero.heroId;
        int skillId = skillData.skillId;
        RaiseSkillLevel_ClientRequest raseReq = new RaiseSkillLevel_ClientRequest(heroId, skillId);
        raseReq.DoGop_AndSendRequest(skillUpSuccessAction, true);
    }

    /// <summary>
    /// Runs after the request succeeds. The hero is re-fetched before renewAllSkillData, so the
    /// items show the new levels. It is fetched again after the parent panel renews, before the
    /// skill-point text is refreshed.
    /// </summary>
    void skillUpSuccessAction()
    {
        // The level-up animator is parented under the upgraded item's skillBack, so it plays over
        // that skill.
        GameObject newGameObj = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, skillTempObject.skillBack.gameObject, GetType());

        newGameObj.SetActive(true);

        renewCurrentHero();
        renewAllSkillData();

        UI_HeroDetailPanel.Instance.RenewDataCustom(true, false, false, false, true);

        renewCurrentHero();
        setSkillPointText();
    }

    /// <summary>
    /// Updates the existing items in place instead of recreating them, pairing each with the skill
    /// at the same enumeration position. Items past the end of the skill list keep their old data
    /// and get no skill entry. Skill entries are keyed by each item's m_Index.
    /// </summary>
    public void renewAllSkillData()
    {
        if (m_currentHero == null)
        {
            return;
        }

        if (m_indexToSkillDataDict.Count > 0)
        {
            m_indexToSkillDataDict.Clear();
        }

        List<HeroSkillDBEntity> skillList = m_currentHero.getAllSkills(DataManager.Instance.GetPlayerData);

        int index = 0;
        foreach (var pair in m_indexToSItemDict)
        {
            if (index < skillList.Count)
            {
                HeroSkillDBEntity newSkill = skillList[index];

                HeroDetailPanel_SkillUp_SItem sItem = pair.Value;

                sItem.SetInformation(m_currentHero, newSkill, skillUpAction);

                if (!m_indexToSkillDataDict.ContainsKey(sItem.m_Index))
                {
                    m_indexToSkillDataDict.Add(sItem.m_Index, newSkill);
                }
            }

            index += 1;
        }
    }

    public void ClearGrid()
    {
        if (Grid == null)
        {
            return;
        }

        DestroyAllChildGameObject(Grid);
    }
    
    /// <summary>
    /// Called every frame once initialized. A zero wait until the next point means the points are
    /// full. Otherwise the hint is the remaining time in parentheses, or empty if the interval is
    /// negative.
    /// </summary>
    void updateSkillRemainPointText()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        TimeSpan nextSkillPointInterval = playerData.playerDBEntity.getNextSkillPointSeconds(playerData);
        if (nextSkillPointInterval == TimeSpan.Zero)
        {
            timeHintState = SkillTimeHintState.FullPoint;
        }
        else
        {
            timeHintState = SkillTimeHintState.CoolDown;
        }

        string contentText = string.Empty;
        switch (timeHintState)
        {
            case SkillTimeHintState.None:
                break;
            case SkillTimeHintState.FullPoint:
                contentText = PanelContentExcelManager.GetContentText(SkillPointIsFullContentName);
                break;
            case SkillTimeHintState.CoolDown:
                if (nextSkillPointInterval >= TimeSpan.Zero)
                {
                    string dhms = TimeStringConvertor.TimeSpanToFormat_mm_ss(nextSkillPointInterval);
                    contentText = "(" + dhms + ")";
                }
                else
                {
                    contentText = string.Empty;
                }
                break;
        }

        setSkillPointText();
        checkIfShowBuySkillPointButton();
        setSkillPointTimeHintText(contentText);
    }

    private void checkIfShowBuySkillPointButton()
    {
        if (BuySkillPointButton == null)
        {
            return;
        }

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        int currentSkillPoint = playerData.playerDBEntity.skillPointQuota;

        // The button shows only when no skill points remain, for example a quota of 0.
        BuySkillPointButton.gameObject.SetActive(currentSkillPoint <= 0);

    }
    
    void setSkillPointTimeHintText(string contentText)
    {
    }

    public void BuySkillPointButton_OnClick()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        int vipLevel = playerData.playerDBEntity.VIPLevelData.level;
        // VIP level 2 is the minimum to buy. Below it, the popup shows the required level 2 and
        // its confirm opens the VIP payment page.
        if (vipLevel >= 2)
        {
            int cost = playerData.playerDBEntity.getNextBuySkillPointPrice();
            ItemExcelEntity costItem = playerData.playerDBEntity.getBuySkillCostItem();
            if (costItem != null)
            {
                // Cost and item name are joined with no separator, so a cost of 50 is followed
                // directly by the name. If no cost item is found, nothing is shown.
                string itemInformation = cost + costItem.getName;
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                                              buySkillPointConfirmAction,
                                              buySkillPointCancelAction,
                                              BuySkillPointContentName,
                                              itemInformation);
            }
        }
        else
        {
            int requireVIPLevel = 2;
            UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.VIP,
                                          vipLevelDeficiencyConfirmAction,
                                          vipLevelDeficiencyCancelAction,
                                          RequireVIPLevelContentName,
                                          requireVIPLevel.ToString());
        }
    }

    /// <summary>
    /// Sends the purchase and closes the popup; Update keeps re-reading the quota afterwards.
    /// </summary>
    private void buySkillPointConfirmAction()
    {
        BuyHeroSkill_ClientRequest req = new BuyHeroSkill_ClientRequest();
        req.DoGop_SendRequest();
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void buySkillPointCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void vipLevelDeficiencyConfirmAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
        // Closes the yes-or-no popup before opening the payment popup at its VIP page.
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.VIP);
    }

    private void vipLevelDeficiencyCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }
	// Update is called once per frame
    void Update()
    {
        // m_isInitialized is inherited; the per-frame skill-point refresh runs only while it is
        // true.
        if (m_isInitialized)
        {
            updateSkillRemainPointText();
        }
    }
}
