/*
 * Main guild screen. Show requests member data for the player's guild key, or, when there is no
 * guild, hides itself and switches to the create-or-join panel. The member response is merged into
 * the guild container and refreshes this header, the sub-panels and the related popups. Sub-panels
 * and tabs are paired by index with TabState, and SwitchPanels shows the matching pair and hides
 * the rest. The rival button is enabled only while an enabled RivalSeason operation is within its
 * display time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Linq;
using Facebook.Unity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon;
using Photon;
using Dorvimex.Game.IngameData;

public class UI_Guild_NewPanel : MultiUIPanelBase
{
	#region Singleton
	private static UI_Guild_NewPanel m_instance;
	public static UI_Guild_NewPanel Instance
	{
	    get
	    {
	        if (m_instance == null)
	        {
	            m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_Guild_NewPanel>();
	        }
	        return m_instance;
	    }
	}
	#endregion
	/// <summary>
	/// Values serve as indexes into subPanels and tabs, so the order of both lists must follow this
	/// enum.
	/// </summary>
	public enum TabState
	{
		GuildInfo = 0,
		GuildMembers,
		GuildMissions,
		GuildDungeons,
		GuildSettings,
	}

	private TabState m_state = TabState.GuildInfo;

	public TabState NowState
	{
		get
		{
			return m_state;
		}
		set
		{
			// Switches only on a change; SwitchPanels itself stores the new state.
			if(m_state != value)
			{
				SwitchPanels(value);
			}
		}
	}
    public UnityEngine.UI.Image guildIcon;
    public UnityEngine.UI.Text guildName;
    public UnityEngine.UI.Text guildIdText;
    public UnityEngine.UI.Text memCountCurrent;
    public UnityEngine.UI.Text guildLevelText;
	public List<MultiUIPanelBase> subPanels = new List<MultiUIPanelBase>();

	public UnityEngine.UI.Button guildRivalButton;
	protected UI_Guild_RivalPanel m_rivalPanel;

    [HideInInspector]
    public List<UI_GuildPanelTabs> tabs = new List<UI_GuildPanelTabs>();


    void Awake()
    {
        m_instance = this;

		// Sub-panels whose exact type is one of the four listed get their Awake called here before
		// being hidden; subclasses do not match, and other panels are only hidden.
		for(int i = 0 ; i < subPanels.Count; i++)
		{
			if(subPanels[i].GetType() == typeof(UI_GuildInfoPanel))
			{
				(subPanels[i] as UI_GuildInfoPanel).Awake();
			}
			else if(subPanels[i].GetType() == typeof(UI_GuildMembersPanel))
			{
				(subPanels[i] as UI_GuildMembersPanel).Awake();
			}
			else if(subPanels[i].GetType() == typeof(UI_GuildMissionsPanel))
			{
				(subPanels[i] as UI_GuildMissionsPanel).Awake();
			}
            else if (subPanels[i].GetType() == typeof(UI_GuildDungeonsPanel))
            {
                (subPanels[i] as UI_GuildDungeonsPanel).Awake();
            }
			subPanels[i].Hide(false);
		}
    }
	
    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation = false)
    {
        // Member data is requested before the guild check; with no guild, GetMemberData hides this
        // panel and Show returns without calling base.Show. base.Show always receives true,
        // whatever playAnimation is.
        GetMemberData();
        if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
        {
            return;
        }
        base.Show(true);
    }

	public override void Initialize()
	{
		// Every initialization returns to the GuildInfo tab.
		SwitchPanels(TabState.GuildInfo);
		base.Initialize();
	}

	void SwitchPanels(TabState state)
	{
		m_state = state;
		for(int i = 0 ;i < subPanels.Count; i++)
		{
			// The panel and tab at the state's integer index are selected and all others are
			// deselected.
			if(i == (int)state)
			{
				subPanels[i].Show(false);
			}
			else
			{
				subPanels[i].Hide(false);
			}
		}
		for(int i = 0 ;i < tabs.Count; i++)
		{
			if(i == (int)state)
			{
				tabs[i].Switch(false);
			}
			else
			{
				tabs[i].Switch(true);
			}
		}
	}
	//用int判定tab
	public void SwitchPanels(int panelIndex)
	{
		// The value is cast without a range check; an index that matches no panel hides every
		// sub-panel and deselects every tab.
		SwitchPanels((TabState)panelIndex);
	}

	public void GetMemberData()
	{
        if (DataManager.Instance.GetPlayerData.guildContainer.guildData != null)
        {
            GetMemberClientRequest request = new GetMemberClientRequest(DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey, null, OnGetMemberData);
            request.doSendRequest();
        }
        else
        {
            Hide(true);

            UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin);
        }
	}

	public void OnGetMemberData(GetGuildMemebersResponse response)
	{
		if(response.resultCode.IsGeneralSuccsess())
		{
			// After merging, guildData can be null, in which case a GuildNotFound alert is shown
			// and no panel is refreshed.
			DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);

            if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.GuildNotFound, 1.5f);

                return;
            }

			SetInfoData();
			UI_GuildInfoPanel.Instance.SetInfoData();
			UI_GuildTerritoryDetailPopup.Instance.SetBuildingData();
			UI_GuildMissionsPanel.Instance.SetMissionData();
            List<int> itemIds = new List<int>();

            // The partial resource panel is shown for item IDs 1, 2 and 5.
            itemIds.Add(1);
            itemIds.Add(2);
            itemIds.Add(5);

            UI_PartialResourcePanel.Instance.Show(itemIds, false);

			UI_GuildMembersPanel.Instance.ShowMemeberList();

			UI_GuildManageJoinPopup.Instance.SetData();

		}
		else
		{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
		}
	}

	public void SetInfoData()
	{
		var guildData = DataManager.Instance.GetPlayerData.guildContainer.guildData;

		// The guild icon is loaded through LoadHeroIcon using guildPicFrontName.
		guildIcon.sprite = ImageLoader.LoadHeroIcon(guildData.guildPicFrontName);
		guildName.text = guildData.guildName;
        guildIdText.text = guildData.guildKey.ToString();
		// Shown as current members over MAXIMUM_MEMBERS_OF_GUILD.
		memCountCurrent.text = guildData.currentMembers.ToString() +"/" + GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString();
		guildLevelText.text = guildData.guildLevel.ToString();


		var list = XOperationBaseManager.Instance.GetList;
		// True when at least one operation is a RivalSeason, is enabled and is within its display
		// time at the synchronized current time.
		bool check = list.Any((xop) => {return xop.opeationType == XOpeartionType.RivalSeason && xop.isEnable && xop.displayTimeJudger.isAvalibleInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime);});

		guildRivalButton.interactable = check;
	}

	
    
	public void OnGuildTerritoryButtonClick()
	{
		UI_GuildTerritoryDetailPopup.Instance.Show(false);
	}

	public void OnGuildContributionButtonClick()
	{
		UI_GuildContributionDetailPopup.Instance.Show(false);
	}

	public void OnGuildShopButtonClick()
	{
		UI_GuildShopPopup.Instance.Show(false);
	}

	public void OnManagementButtonClick()
	{
        UI_GuildManagementPopup.Instance.Show(false);
	}

	public void OnRivalButtinClick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.Guild_Rival,true);
	}

	public void testFunction()
	{
	}

}
