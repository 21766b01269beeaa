/*
 * Shows one guild building at a time, with a tab for each building, and lets the player stage
 * guild exp to spend on it. SetBuildingData rebuilds the building map and tabs from player data
 * and selects a building; SwitchType clears the staged amount and refreshes the labels and
 * buttons. Spend buttons add to nowSpendExp, which only previews the target level and bonus.
 * Confirm sends the staged amount, and the response replaces the guild data and buildings and
 * refreshes this popup and other guild panels. Show first runs the guild-position checks on
 * UI_GuildCheck children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

public class UI_GuildTerritoryDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_GuildTerritoryDetailPopup m_instance;
	public static UI_GuildTerritoryDetailPopup Instance
	{
	    get
	    {
	        if (m_instance == null)
	        {
	            m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildTerritoryDetailPopup>();
	        }
	        return m_instance;
	    }
	}

	public Image buildingPic;
	public Text levelText;
	public Text gainAbilityText;
	public BarControl expBar;
	public Text expText;
	public Text guildExpText;
	public Text spentExpText;
	public Button resetButton;
	public Button confirmButton;
	public Transform tabParent;
	public UI_GuildPanelTabs tabPrefab;

	/// <summary>
	/// Tabs keyed by buildingId, recreated on every SetBuildingData.
	/// </summary>
	[HideInInspector]
	public Dictionary<int,UI_GuildPanelTabs> tabs = new Dictionary<int, UI_GuildPanelTabs>() ;
	/// <summary>
	/// Spend buttons whose value decides, in UpdateSpendExpButtons, whether each stays
	/// interactable.
	/// </summary>
	[HideInInspector]
	public List<UI_GuildSpentExpButton> spendExpButtons = new List<UI_GuildSpentExpButton>();

	/// <summary>
	/// Guild exp staged but not yet sent; 0 means nothing is staged, and the labels then show the
	/// plain current state.
	/// </summary>
	private int nowSpendExp;
	/// <summary>
	/// Stays -1 until SetBuildingData selects a building.
	/// </summary>
	private int currentBuildingId = -1;
	Dictionary<int, GuildBuildingDBEntity> guildBuildings = new Dictionary<int, GuildBuildingDBEntity>();

	void Awake()
    {
        m_instance = this;
    }
	
    void OnDestroy()
    {
        m_instance = null;
    }

	public override void Show(bool playAnimation)
	{
		// Position checks run before base.Show so the controls are set before the popup appears.
		CheckAvalible();
        base.Show(playAnimation);
	}

	public override void Initialize()
	{
		// Re-selects the stored building, which also clears any staged exp.
		SwitchType(currentBuildingId);
		base.Initialize();
	}

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
	
	public void SetBuildingData()
	{

		var gzs = DataManager.Instance.GetPlayerData.guildContainer.guildBuildings;
		// New dictionaries replace the old ones, and old tab objects are destroyed, so no stale
		// tab or listener remains.
		guildBuildings = new Dictionary<int, GuildBuildingDBEntity>();
		DestroyAllChildGameObject(tabParent.gameObject);
		tabs = new Dictionary<int, UI_GuildPanelTabs>();

		foreach(var element in gzs)
		{
			int buildingId = element.buildingId;
			// Add throws if two buildings share a buildingId.
			guildBuildings.Add(buildingId,element);
			UI_GuildPanelTabs tab = Instantiate(tabPrefab);
			tab.transform.SetParent(tabParent);
			tab.transform.localScale = Vector3.one;

			var exelEntity = DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(buildingId);

			string namestring = exelEntity.name;

			tab.SetText(namestring);
			// buildingId is declared inside the loop, so each listener captures its own building
			// rather than the last one.
			tab.GetComponent<Button>().onClick.AddListener(()=>{SwitchType(buildingId);});
			tabs.Add(buildingId, tab);
		}

		// Keeps the previous selection if that building still exists, otherwise selects the first
		// building; with no buildings, nothing is selected and SwitchType is not called.
		if(!tabs.ContainsKey(currentBuildingId) && gzs.Count > 0)
			currentBuildingId = gzs[0].buildingId;

		if(tabs.ContainsKey(currentBuildingId))
			SwitchType(currentBuildingId);
	}

	public void SwitchType(int buildingId)
	{
		currentBuildingId  = buildingId;
		// Switching buildings discards any staged exp.
		nowSpendExp = 0;
		UpdateExpLabels();
		UpdateSpendExpButtons();
		// Every tab gets Switch(true) and then the selected tab gets Switch(false), so exactly one
		// tab is in the selected state.
		foreach(var element in tabs.Values)
		{
			element.Switch(true);
		}
		tabs[buildingId].Switch(false);
	}

	private void UpdateExpLabels()
	{

		var currentGuildBuilding = guildBuildings[currentBuildingId];

		var exel = DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(currentGuildBuilding.buildingId);

		// The sprite name is the building's picPrefix followed by its current level's picPostfix.
		buildingPic.sprite = ImageLoader.LoadGuildBuildingPic(exel.picPrefix+currentGuildBuilding.levelData.buildingLevelData.picPostfix);

		if(nowSpendExp == 0)
		{

			levelText.text = "Lv." + currentGuildBuilding.levelData.level + " " + exel.name;

			gainAbilityText.color = Color.white;
			if(exel.attribute == "GuildShop")
			{
				gainAbilityText.text = string.Empty;
			}
			else
			{
				var abilityTypeString =  Localizer.GetLocalization("AttributeTypeCategory", exel.attribute, true);
				// attributeBonus is in tenths of a percent: 25 shows as "+2.5%".
				gainAbilityText.text = abilityTypeString + "+" + (currentGuildBuilding.levelData.buildingLevelData.attributeBonus * 0.1f).ToString("F1") + "%";
			}

			expText.text = currentGuildBuilding.levelData.currentExp.ToString() + "/"  +currentGuildBuilding.levelData.nextLevelExp.ToString();
			// The bar shows progress within the current level, currentExp over nextLevelExp.
			expBar.SetBarValue( (float)currentGuildBuilding.levelData.currentExp / (float)currentGuildBuilding.levelData.nextLevelExp);

			guildExpText.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildExp.ToString();
			spentExpText.color = Color.white;
			spentExpText.text = "0";

			resetButton.interactable = false;
			confirmButton.interactable = false;
		}
		else
		{

			// Preview level from total exp plus staged exp. Example: at level 3, a staged amount
			// that reaches level 4 gives an offset of 1, so the level and the level-4 bonus turn
			// green. With an offset of 0, the level and bonus texts keep what they last showed.
			var targetLevelData = GuildBuildingLevelExcelManager.Instance.getLevelDataFromExp(currentGuildBuilding.exp + nowSpendExp);

			int buildLevelOffset = targetLevelData.level - currentGuildBuilding.levelData.level;

			if(buildLevelOffset > 0)
			{
				string levelNum = "<color=#0F0>" + targetLevelData.level + "</color>";
				levelText.text = "Lv." + levelNum + " " + exel.name;

				gainAbilityText.color = Color.green;
				if(exel.attribute == "GuildShop")
				{
					gainAbilityText.text = string.Empty;
				}
				else
				{
					var abilityTypeString =  Localizer.GetLocalization("AttributeTypeCategory", exel.attribute, true);
					gainAbilityText.text = abilityTypeString + "+" + (targetLevelData.buildingLevelData.attributeBonus * 0.1f).ToString("F1") + "%";
				}
			}

			// Clamp01 caps the bar: 80 current plus 50 staged over 100 gives 1.3, shown as 1.
			expBar.SetBarValue(Mathf.Clamp01( (float)(currentGuildBuilding.levelData.currentExp + nowSpendExp)/(float)currentGuildBuilding.levelData.nextLevelExp));

			string plusExp = "<color=#0F0> +" + nowSpendExp + "</color>";
			expText.text = currentGuildBuilding.levelData.currentExp + plusExp + "/"  +currentGuildBuilding.levelData.nextLevelExp;
			guildExpText.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildExp.ToString();
			spentExpText.color = Color.green;
			spentExpText.text = nowSpendExp.ToString();

			resetButton.interactable = true;
			confirmButton.interactable = true;
		}
	}

	private void UpdateSpendExpButtons()
	{
		int nowGuildExp = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildExp;
		foreach(var element in spendExpButtons)
		{
			// Example: with guild exp 100 and 60 staged, a 50 button is disabled (110 > 100) while
			// a 40 button stays enabled.
			if(nowSpendExp + element.value > nowGuildExp)
			{
				element.GetComponent<Button>().interactable = false;
			}
			else
			{
				element.GetComponent<Button>().interactable = true;
			}
		}
	}

	public void OnSpendExpButtonClick(int value)
	{
		nowSpendExp += value;
		UpdateExpLabels();
		UpdateSpendExpButtons();
	}

	public void OnResetButtonClick()
	{
		nowSpendExp = 0;
		UpdateExpLabels();
		UpdateSpendExpButtons();
	}

	public void OnConfirmButtonClick()
	{
		// The handler recomputes the target level from the cached building and nowSpendExp before
		// the data is replaced, in order to choose between the level-up message and the exp-up
		// message.
		GuildBuildingExpUpClientRequest request = new GuildBuildingExpUpClientRequest(nowSpendExp,currentBuildingId , null,(GuildBuildingExpUpResponse response)=>
		{
			if(response.resultCode.IsGeneralSuccsess())
			{
				var currentGuildBuilding = guildBuildings[currentBuildingId];
				var targetLevelData = GuildBuildingLevelExcelManager.Instance.getLevelDataFromExp(currentGuildBuilding.exp + nowSpendExp);
				int buildLevelOffset = targetLevelData.level - currentGuildBuilding.levelData.level;

				if(buildLevelOffset > 0)
				{
					LevelUpAnimation();
				}
				else
				{
					TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage,PanelContentExcelManager.GetContentText("Guild_BuildingExpUp"),1.5f);
				}
				// Player data is replaced and the panels are refreshed only when the response
				// carries buildings.
				if(response.guildContainer.guildBuildings != null && response.guildContainer.guildBuildings.Count >0)
				{
					// guildData and the building list are copied from the response before
					// SetBuildingData rebuilds the tabs.
					DataManager.Instance.GetPlayerData.guildContainer.guildData = response.guildContainer.guildData;
					DataManager.Instance.GetPlayerData.guildContainer.guildBuildings = response.guildContainer.guildBuildings;
					SetBuildingData();
					UI_GuildInfoPanel.Instance.SetInfoData();
					UI_GuildMissionsPanel.Instance.SetMissionData();
	                UI_Guild_NewPanel.Instance.SetInfoData();
				}
			}
			else if (response.resultCode ==GameOPResultCode.GuildExpNotEnough)
			{
				// On GuildExpNotEnough the server's guild data is still applied, so the displayed
				// guild exp matches the server; unlike on success, UI_Guild_NewPanel is not
				// refreshed.
				if(response.guildContainer.guildBuildings != null && response.guildContainer.guildBuildings.Count >0)
				{
					DataManager.Instance.GetPlayerData.guildContainer.guildData = response.guildContainer.guildData;
					DataManager.Instance.GetPlayerData.guildContainer.guildBuildings = response.guildContainer.guildBuildings;
					SetBuildingData();
					UI_GuildInfoPanel.Instance.SetInfoData();
					UI_GuildMissionsPanel.Instance.SetMissionData();
				}
				TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			}
			else
			{
				TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			}
		});
		request.doSendRequest();
	}

	private void LevelUpAnimation()
	{
		TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage,PanelContentExcelManager.GetContentText("Guild_BuildingLevelUp"),1.5f);		
	}

	public void CheckAvalible()
	{
		// Passing true includes inactive children in the search.
		var list = gameObject.GetComponentsInChildren<UI_GuildCheck>(true);

		foreach(var item in list)
		{
			// The player's own guildPosition is passed as both arguments.
			if(item != null)
				item.checkAvalible(DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition,DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition );
		}
	}
}
