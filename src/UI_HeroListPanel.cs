/*
 * Runs the hero list panel, which shows UI_HeroListSubPanel with or without its scroll view
 * depending on the open type, along with the player's preset teams. The open type travels through
 * a UIWidgetConfig parameter list: CreateConfig and SaveConfig store it, and OnLoadConfig reads it
 * back, applies it and refreshes. RenewData rebuilds the visible preset teams from player data
 * into a slot-keyed dictionary and a map from list item index to slot. The delete, modify and add
 * actions use these to pick one of at most ten slots. A show-type toggle switches list items
 * between normal and fight-power display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class UI_HeroListPanel : MultiUIPanelBase
{
    public enum OpenType
    {
        HeroList, DefaultTeam
    }

    /// <summary>
    /// Values are positions in the config parameter list. OpenType_openType is 0, matching the
    /// single value that CreateConfig and SaveConfig add.
    /// </summary>
    enum Parameter
    {
        OpenType_openType
    }

    public string IfSummonHeroContentName;

    /// <summary>
    /// Content key passed to the confirmation popup when a preset team is deleted.
    /// </summary>
    public string DeleteDefaultTeamContentName;

    public UI_HeroListSubPanel subPanel;
    
    public Text showTypeButtonText;

    public Color HeroNoSummonColor = Color.grey; 

    public enum SItemShowType
    {
        Normal,
        FightPower
    }
    public SItemShowType nowShowType
    {
        get { return mShowType; }
        set { mShowType = value; }
    }
    private SItemShowType mShowType;

    private static UI_HeroListPanel m_instance;
    /// <summary>
    /// Falls back to UI_MainUIManager.tryGetInstance when Awake has not set the field yet or
    /// OnDestroy has cleared it.
    /// </summary>
    public static UI_HeroListPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroListPanel>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Preset teams that pass UI_Utility.CheckIfShowHeroTeam, keyed by slot as in the player's
    /// PresetTeam table.
    /// </summary>
    private Dictionary<int, HeroTeamDBEntity> m_heroDefaultTeamList;

    /// <summary>
    /// Maps a list item's index to the slot key of the team it displays.
    /// </summary>
    private Dictionary<int, int> m_sItemIndexToHeroTeamIndexDict;

    private OpenType m_openType = OpenType.HeroList;
    
    public override void Initialize()
    {
        m_heroDefaultTeamList = new Dictionary<int, HeroTeamDBEntity>();

        m_sItemIndexToHeroTeamIndexDict = new Dictionary<int, int>();

        base.Initialize();

        // The sub-panel is initialized last, after this panel's maps and base setup.
        subPanel.Initialize();
    }

    public UIWidgetConfig CreateConfig(OpenType _openType)
    {
        UIWidgetConfig config = new UIWidgetConfig(this);
        config.paramList.Add(_openType);

        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        var openType = config.GetParamter<OpenType>((int)Parameter.OpenType_openType);

        m_openType = openType;

        // The open type is applied before RenewData, so the sub-panel is shown before the data is
        // renewed.
        showPanelByOpenType();

        RenewData();
    }

    public override UIWidgetConfig SaveConfig()
    {
        UIWidgetConfig config = new UIWidgetConfig(this);
        config.paramList.Add(m_openType);

        return config;
    }

    /// <summary>
    /// Both open types show the sub-panel, but only HeroList shows its scroll view. Other values do
    /// nothing.
    /// </summary>
    private void showPanelByOpenType()
    {
        switch (m_openType)
        {
            case OpenType.HeroList:
                Instance.subPanel.Show();
                Instance.subPanel.ShowScrollView(true);
                break;
            case OpenType.DefaultTeam:
                Instance.subPanel.Show();
                Instance.subPanel.ShowScrollView(false);
                break;
        }
    }

    public override void RenewData()
    {
        List<int> resourceItemIds = new List<int>();
        // Resource ids passed to the partial resource panel, which is shown before the base
        // refresh.
        resourceItemIds.Add(1);
        resourceItemIds.Add(61);
        UI_PartialResourcePanel.Instance.Show(resourceItemIds, true);

        base.RenewData();

        renewDefaultTeamDataList();

        renewDefaultTeamScrollView();

        renewDefaultTeamCount();

        setText();
    }

    
    public void setText()
    {
        // The label names the mode a press switches to: in Normal it offers fight power, otherwise
        // equipment.
        if (nowShowType == SItemShowType.Normal)
            showTypeButtonText.text = PanelContentExcelManager.GetContentText("ShowFightPower");
        else
            showTypeButtonText.text = PanelContentExcelManager.GetContentText("ShowEquipment");
    }

    private void renewDefaultTeamDataList()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        
        // Cleared first, so teams deleted or hidden since the last refresh drop out.
        if(m_heroDefaultTeamList.Count > 0)
        {
            m_heroDefaultTeamList.Clear();
        }

        //目前所有最多只放10隊預設上陣佇伍
        Dictionary<int, HeroTeamDBEntity> defaultTeamDict = null;
        // A player with no PresetTeam entry leaves the list empty.
        if(playerData.heroTeamTable.ContainsKey(HeroTeamType.PresetTeam))
        {
            defaultTeamDict = playerData.heroTeamTable[HeroTeamType.PresetTeam];
        }

        if(defaultTeamDict != null)
        {
            foreach (var pair in defaultTeamDict)
            {
                HeroTeamDBEntity heroTeam = pair.Value;
                bool showTeam = UI_Utility.CheckIfShowHeroTeam(heroTeam);
                   
                if (showTeam == false)
                {
                } 
                else
                {
                    // Keys are slot numbers, so a team keeps its slot even when teams before it
                    // are hidden.
                    if(!m_heroDefaultTeamList.ContainsKey(pair.Key))
                    {
                        m_heroDefaultTeamList.Add(pair.Key, heroTeam);
                    }
                }
            }
        }
    }

    private void clearDefaultTeamGrid()
    {

    }

    private void renewDefaultTeamScrollView()
    {
        if(m_sItemIndexToHeroTeamIndexDict.Count > 0)
        {
            m_sItemIndexToHeroTeamIndexDict.Clear();
        }

        PlayerData playerData = DataManager.Instance.GetPlayerData;

        clearDefaultTeamGrid();

        
        // index counts every team in enumeration order, so each list item index matches its team's
        // position in m_heroDefaultTeamList.
        int index = 0;
        foreach (var dict in m_heroDefaultTeamList)
        {
            HeroTeamDBEntity heroTeam = dict.Value;

            GameObject newDefaultTeamSItemObj = null;

            if (newDefaultTeamSItemObj != null)
            {
                DefaultTeamGridSItem teamSItem = newDefaultTeamSItemObj.GetComponent<DefaultTeamGridSItem>();

                teamSItem.m_Index = index;

                string teamName = heroTeam.heroTeamName;
                
                teamSItem.SetParameter(teamName, deleteHeroTeamAction, modifyHeroTeamAction);

                List<HeroDBEntity> heroList = heroTeam.getHeroList(playerData);

                for (int j = 0; j < heroList.Count; j++)
                {
                    HeroDBEntity newHero = heroList[j];

                    GameObject newTeamHero = null;
                    if(newTeamHero != null)
                    {
                        DefaultTeamHero_SItem teamHeroSItem = newTeamHero.GetComponent<DefaultTeamHero_SItem>();
                        
                        HeroRankExcelEntity newHeroExcelRank = newHero.rankEntity;
                        HeroRankDataExcelEntity newHeroData = newHero.rankDataEntity;

                        string heroIcon = newHeroExcelRank.heroIcon;
                        
                        string heroFrameName = newHeroData.framePic;

                        Sprite heroIconSprite = null;
                        Sprite heroHeadFrame = null;
                        ImageLoader.LoadHeroIconAndFrame(heroIcon, heroFrameName, out heroIconSprite, out heroHeadFrame);

                        string level = newHero.levelData.level.ToString();

                        int star = newHero.star;
                        
                        teamHeroSItem.SetInformation(heroIconSprite, heroHeadFrame, level, star);
                        teamSItem.AddToHeroGrid(teamHeroSItem.gameObject);
                    }
                }

                // The item index is stored against the team's slot key, which delete and modify
                // later resolve through getTeamIndex.
                int teamIndex = dict.Key;
                if (!m_sItemIndexToHeroTeamIndexDict.ContainsKey(teamSItem.m_Index))
                {
                    m_sItemIndexToHeroTeamIndexDict.Add(teamSItem.m_Index, teamIndex);
                }
            }
            
            index++;
        }
    }

    /// <summary>
    /// An unknown item index resolves to slot 0.
    /// </summary>
    int getTeamIndex(int sItemIndex)
    {
        if (m_sItemIndexToHeroTeamIndexDict.ContainsKey(sItemIndex))
        {
            return m_sItemIndexToHeroTeamIndexDict[sItemIndex];
        }

        return 0;
    }

    private void renewDefaultTeamCount()
    {
        int nowTeamCount = m_heroDefaultTeamList.Count;
        int maxTeamCount = 10;
        // Builds the count text; for example, three visible teams give "3/10".
        string teamCount = (nowTeamCount.ToString() + "/" + maxTeamCount.ToString());
    }

    private void updateDefaultHeroTeam()
    {
        if(m_heroDefaultTeamList.Count > 0)
        {
 
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            // The loop reads the dictionary by key, so it expects slots 0 to Count-1 to all be
            // present. With slots {0, 2}, the lookup for 1 throws KeyNotFoundException. Each team
            // is written back to the player at slot i.
            for (int i = 0; i < m_heroDefaultTeamList.Count; i++)
            {
                int index = i;
                HeroTeamDBEntity heroTeam = m_heroDefaultTeamList[i];
                playerData.setHeroTeam(HeroTeamType.PresetTeam, heroTeam, index);
            }
        }
    }

    private HeroTeamDBEntity getHeroTeam(int index)
    {
        // The index is used as a slot key; a missing slot returns null.
        if (m_heroDefaultTeamList.ContainsKey(index))
        {
            return m_heroDefaultTeamList[index];
        }
        return null;
    }

    /// <summary>
    /// Passes the slot through the popup, so the confirm callback receives it.
    /// </summary>
    void deleteHeroTeamAction(int sItemIndex)
    {
        int teamIndex = getTeamIndex(sItemIndex);

        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                                      deleteHeroTeamConfirmAction,
                                      teamIndex,
                                      deleteHeroTeamCancelAction,
                                      DeleteDefaultTeamContentName,
                                      string.Empty);
    }

    /// <summary>
    /// Deleting empties the team's hero list and writes it back to the same slot rather than
    /// removing the slot. RenewData then rebuilds the lists from player data. A slot missing from
    /// the list skips the write but still closes the popup.
    /// </summary>
    void deleteHeroTeamConfirmAction(int teamIndex)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        HeroTeamDBEntity heroTeam = getHeroTeam(teamIndex);
        if (heroTeam != null)
        {
            if(heroTeam.heroList.Count > 0)
            {
                heroTeam.heroList.Clear();
            }
            playerData.setHeroTeam(HeroTeamType.PresetTeam, heroTeam, teamIndex);
        }

        UI_YesOrNoPopUp.Instance.Hide(true);
        RenewData();
    }

    void deleteHeroTeamCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    void modifyHeroTeamAction(int sItemIndex)
    {
        int teamIndex = getTeamIndex(sItemIndex);

        // Opens the team-arrange panel with fight data for the chosen slot;
        // AddDefaultTeamButton_OnClick uses the same path for a free slot.
        UI_DefaultTeamFightData fightData = UI_DefaultTeamFightData.CreateData(teamIndex);

        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange,
                                          true,
                                          null,
                                          null,
                                          null,
                                          fightData);
    }

    public void ShowDefaultTeamPanel(bool isShow)
    {
    }

    public void DefaultTeamButton_OnClick()
    {
        // Hides the sub-panel's scroll view before the preset-team view is shown.
        Instance.subPanel.ShowScrollView(false);
        ShowDefaultTeamPanel(true);
    }

    public void AddDefaultTeamButton_OnClick()
    {
        int newTeamIndex = 0;
        bool isSpaceEnough = getNewTeamIndex(out newTeamIndex);
        
        if (isSpaceEnough)
        {
            UI_DefaultTeamFightData fightData = UI_DefaultTeamFightData.CreateData(newTeamIndex);

            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange,
                                          true,
                                          null,
                                          null,
                                          null,
                                          fightData);
        }
        else
        {
            // When all ten slots are taken, a HeroTeamIsFull alert is shown instead.
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroTeamIsFull, 1.5f);
        }
    }

    /// <summary>
    /// Finds the lowest slot from 0 to 9 that is not in m_heroDefaultTeamList. With slots 0, 1 and
    /// 3 used, it returns true with 2. Slots of teams hidden by CheckIfShowHeroTeam count as free.
    /// When all ten are taken, it returns false and leaves newTeamIndex at 10.
    /// </summary>
    bool getNewTeamIndex(out int newTeamIndex)
    {
        int maxTeam = 10;
        newTeamIndex = 0;
        while (newTeamIndex < maxTeam)
        {
            if (!m_heroDefaultTeamList.ContainsKey(newTeamIndex))
            {
                return true;
            }
            newTeamIndex++;
        }

        return false;
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void OnHeroPPassiveButtonClick()
    {
      UI_HeroPPassiveListPopUp.Instance.Show();
    }
	
	// Use this for initialization
    void Start()
    {
	
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }

    /// <summary>
    /// Flips between Normal and FightPower and sets the label to the opposite mode, as setText
    /// does. It then calls subPanel.UpdateShowType.
    /// </summary>
    public void SwitchShowType()
    {
        if (nowShowType == SItemShowType.Normal)
        {
            nowShowType = SItemShowType.FightPower;
            showTypeButtonText.text = PanelContentExcelManager.GetContentText("ShowEquipment");
        }
        else
        {
            nowShowType = SItemShowType.Normal;
            showTypeButtonText.text = PanelContentExcelManager.GetContentText("ShowFightPower");
        }
        subPanel.UpdateShowType();
    }
}
