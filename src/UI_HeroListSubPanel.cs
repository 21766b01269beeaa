/*
 * Lists heroes from the hero table as a grid of items, split into heroes the player owns and
 * heroes not yet summoned. A tab click sets m_sortType, which getItemDataList uses to filter by
 * attribute type before ordering heroes by ownership, summon readiness and the player's chosen
 * sort. setScrollViewItemData then builds one item per entry, either one per frame through a
 * coroutine or all at once on some HTC models. Built items are kept in two tables keyed by hero
 * id, which the sort button reorders in place and UpdateShowType refreshes. Clicking an item opens
 * the hero's details if owned, or a summon confirmation or another popup otherwise.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_HeroListSubPanel : UI_RefreshScrollView_TabPanel<HeroExcelEntity>
{
	/// <summary>
	/// Items for heroes the player does not own, keyed by hero id; a repeated id replaces the
	/// earlier item, and the table is cleared at the start of each load.
	/// </summary>
	private Dictionary<int, HeroListPanel_UnsummonedSItem> listItemTable = new Dictionary<int, HeroListPanel_UnsummonedSItem> ();
	/// <summary>
	/// Items for owned heroes, keyed by hero id; OnClick_SortingButton and UpdateShowType act only
	/// on items recorded in these two tables.
	/// </summary>
	private Dictionary<int, HeroListPanel_SummonedSItem> summonedListItemTable = new Dictionary<int, HeroListPanel_SummonedSItem> ();

	public int ActiveDefaultTabButtonIndex ;

	private static UI_HeroListSubPanel m_instance;

	/// <summary>
	/// Tab selection; getItemDataList parses its name as an AttributeType to filter heroes, so a
	/// value with no AttributeType of the same name shows all five listed types.
	/// </summary>
	private HeroSortCategory m_sortType;

	private Coroutine m_loadingCoroutine;

	#region sorting

	public UI_GeneralLevelButton sortButton;
	public Text txt_SortButton;

	#endregion

	#region S-item equipStatus icon

	public Color EquipColor = Color.white;
	public Color NotEquipColorLevelEnough = Color.black;
	public Color NotEquipColorLevelNotEnough = Color.red;

	#endregion


	public HeroSortCategory SortType
	{
		set { m_sortType = value; }
		get { return m_sortType; }
	}

	private void Awake()
	{
		m_instance = this;
	}

	public override void Show (bool playAnimation = true)
	{
		base.Show (true);

		ActiveTabButton (ActiveDefaultTabButtonIndex);
		sortButton.updateByMain ();
		// The label shows the localized text looked up by the name of the stored sort type.
		txt_SortButton.text = PanelContentExcelManager.GetContentText (DataManager.Instance.clientPlayerData.heroSortType.ToString ());
	}

	public void ShowScrollView(bool isShow)
	{
		if (MainScrollView == null)
		{
			return;
		}
		MainScrollView.SetActive(isShow);
		// Hiding the list also deactivates every tab button, so no tab stays selected while the
		// scroll view is hidden.
		if (isShow == false)
		{
			if (TabSwitcherInstance != null)
			{
				TabSwitcherInstance.InActiveAllButton();
			}
		}
	}

	public override void TabButton_OnClick(string typeName)
	{
		// Selecting a tab replaces the default team panel with the hero list.
		UI_HeroListPanel.Instance.ShowDefaultTeamPanel(false);
		ShowScrollView(true);

		// A typeName that is not a HeroSortCategory name makes Enum.Parse throw, and the empty
		// catch leaves the filter at All.
		HeroSortCategory reSortType = HeroSortCategory.All;
		try
		{
			reSortType = (HeroSortCategory)Enum.Parse(typeof(HeroSortCategory), typeName);
		}
		catch
		{

		}
		// m_sortType must be set before RenewData, because getItemDataList reads it to filter the
		// list.
		m_sortType = reSortType;
		RenewData();
	}

	protected override void setScrollViewItemData()
	{
        if (Grid == null || Grid == null)
        {
            return;
        }
        // Stops a load still in progress so that two loads never add items to the grid and the
        // tables at the same time.
        if (m_loadingCoroutine != null)
        {
            CoroutineRunner.Instance.StopCoroutine(m_loadingCoroutine);
            m_loadingCoroutine = null;
        }
        // Device models containing "htc" together with "m8" or "610" load every item in one frame;
        // all other devices spread the load over frames.
        string devicemodel = SystemInfo.deviceModel.ToLower();
        if (devicemodel.Contains("htc"))
        {
            if (devicemodel.Contains("m8") || devicemodel.Contains("610"))
            {
                DirectLoad();
                return;
            }
               
        }
        m_loadingCoroutine = CoroutineRunner.Instance.StartCoroutine(dynamicLoading());
	}







	/// <summary>
	/// Builds the items in index order, yielding on each one so that each item waits for the end of
	/// a frame before it is created.
	/// </summary>
	public IEnumerator dynamicLoading()
	{
		listItemTable.Clear();
		summonedListItemTable.Clear();
		int i = 0;
		while (i < m_itemIndexToItemDataDict.Count)
		{
			HeroExcelEntity heroExcelData = m_itemIndexToItemDataDict[i];
			int itemIndex = i;
			yield return dynamicLoadSItem(itemIndex, heroExcelData);
			i++;
		}
	}

	/// <summary>
	/// The same build as dynamicLoading, done synchronously within the current frame.
	/// </summary>
	public void DirectLoad()
	{
		listItemTable.Clear();
		summonedListItemTable.Clear();
		for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++)
		{
			HeroExcelEntity heroExcelData = m_itemIndexToItemDataDict[i];
			int itemIndex = i;
			LoadSItem(itemIndex, heroExcelData);
		}
	}

	/// <summary>
	/// Builds the grid item for list index i after the end of the current frame; i is the index
	/// later passed to Item_OnClick.
	/// </summary>
	public IEnumerator dynamicLoadSItem(int i, HeroExcelEntity heroExcelData)
	{
		yield return new WaitForEndOfFrame();
		GameObject item = null;
		// Owned heroes get the summoned prefab plus a show-type update; all others get the
		// unsummoned prefab.
		if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroExcelData.id) == true)
		{
			item = UI_PrefabLoader.Load(PrefabName.HeroListPanel_SummonedSItem, Grid, GetType());
			HeroListPanel_SummonedSItem singleItem = item.GetComponent<HeroListPanel_SummonedSItem>();
			singleItem.InitializeSItem(i, Item_OnClick);
			singleItem.setHero(heroExcelData, true);
			singleItem.UpdateShowType();
			if (!summonedListItemTable.ContainsKey(heroExcelData.id))
			{
				summonedListItemTable.Add(heroExcelData.id, singleItem);
			}
			else
			{
				summonedListItemTable[heroExcelData.id] = singleItem;
			}
		}
		else
		{
			item = UI_PrefabLoader.Load(PrefabName.HeroListPanel_UnsummonedSItem, Grid, GetType());
			HeroListPanel_UnsummonedSItem singleItem = item.GetComponent<HeroListPanel_UnsummonedSItem>();
			singleItem.InitializeSItem(i, Item_OnClick);
			singleItem.setHero(heroExcelData, true);
			if (!listItemTable.ContainsKey(heroExcelData.id))
			{
				listItemTable.Add(heroExcelData.id, singleItem);
			}
			else
			{
				listItemTable[heroExcelData.id] = singleItem;
			}
		}
	}

	/// <summary>
	/// Frame-free copy of dynamicLoadSItem, used by DirectLoad.
	/// </summary>
	public void LoadSItem(int i, HeroExcelEntity heroExcelData)
	{
		GameObject item = null;
		if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroExcelData.id) == true)
		{
			item = UI_PrefabLoader.Load(PrefabName.HeroListPanel_SummonedSItem, Grid, GetType());
			HeroListPanel_SummonedSItem singleItem = item.GetComponent<HeroListPanel_SummonedSItem>();
			singleItem.InitializeSItem(i, Item_OnClick);
			singleItem.setHero(heroExcelData, true);
			singleItem.UpdateShowType();
			if (!summonedListItemTable.ContainsKey(heroExcelData.id))
			{
				summonedListItemTable.Add(heroExcelData.id, singleItem);
			}
			else
			{
				summonedListItemTable[heroExcelData.id] = singleItem;
			}
		}
		else
		{
			item = UI_PrefabLoader.Load(PrefabName.HeroListPanel_UnsummonedSItem, Grid, GetType());
			HeroListPanel_UnsummonedSItem singleItem = item.GetComponent<HeroListPanel_UnsummonedSItem>();
			singleItem.InitializeSItem(i, Item_OnClick);
			singleItem.setHero(heroExcelData, true);
			if (!listItemTable.ContainsKey(heroExcelData.id))
			{
				listItemTable.Add(heroExcelData.id, singleItem);
			}
			else
			{
				listItemTable[heroExcelData.id] = singleItem;
			}
		}
	}


	public void OnClick_SortingButton()
	{
		UnityEngine.UI.GridLayoutGroup grid = Grid.GetComponent<UnityEngine.UI.GridLayoutGroup>();
		// Cycles the sort type and wraps at the end: with 3 values and current 2, (2 + 1 + 3) % 3
		// = 0 returns to the first.
		int length = Enum.GetValues(typeof(HeroSortingType)).Length;
		int currentType = (int)DataManager.Instance.clientPlayerData.heroSortType;
		DataManager.Instance.clientPlayerData.heroSortType = (HeroSortingType)((currentType + 1 + length) % length);
		txt_SortButton.text = PanelContentExcelManager.GetContentText(DataManager.Instance.clientPlayerData.heroSortType.ToString());

		// Recomputes the ordered list under the new sort type and reverses it, so moving each item
		// to the front in turn leaves the first list entry first.
		List<HeroExcelEntity> heroSortList = getItemDataList();
		heroSortList.Reverse();

		foreach (HeroExcelEntity entity in heroSortList)
		{
			if (listItemTable.ContainsKey(entity.id))
			{
				listItemTable[entity.id].transform.SetAsFirstSibling();
			}
		}
		// Summoned items are moved to the front after the unsummoned ones, so owned heroes end up
		// ahead of the rest.
		foreach (HeroExcelEntity entity in heroSortList)
		{
			if (summonedListItemTable.ContainsKey(entity.id))
			{
				summonedListItemTable[entity.id].transform.SetAsFirstSibling();
			}
		}

		//clear
		grid.enabled = false;
		//reset
		grid.enabled = true;
		// Persists the new sort type in the client cache.
		DataManager.Instance.saveClientCacheData();
	}

	/// <summary>
	/// The result is also stored in DataManager.Instance.orderingHeroForHeroList, which every call
	/// overwrites.
	/// </summary>
	protected override List<HeroExcelEntity> getItemDataList()
	{
		Dictionary<int, HeroExcelEntity> heroDic = HeroExcelManager.Instance.GetTable;
		Dictionary<int, HeroExcelEntity> orderingHeroDic = new Dictionary<int, HeroExcelEntity>();

		#region hero type filter
		HashSet<AttributeType> allowAttrType = new HashSet<AttributeType>();
		try
		{
			// If m_sortType shares its name with an AttributeType, only that type is allowed;
			// otherwise Enum.Parse throws and the five types below are allowed.
			AttributeType insertType = (AttributeType)Enum.Parse(typeof(AttributeType), m_sortType.ToString());
			allowAttrType.Add(insertType);
		}
		catch (Exception)
		{

			allowAttrType.Add(AttributeType.Warrior);
			allowAttrType.Add(AttributeType.Tank);
			allowAttrType.Add(AttributeType.Ranger);
			allowAttrType.Add(AttributeType.Mage);
			allowAttrType.Add(AttributeType.Healer);
		}
		#endregion

		PlayerData pd = DataManager.Instance.GetPlayerData;
		DataManager.Instance.orderingHeroForHeroList = heroDic.Values.ToList();
		// Keeps only heroes of an allowed type for which isAbleToShow holds for this player.
		DataManager.Instance.orderingHeroForHeroList = DataManager.Instance.orderingHeroForHeroList.FindAll(h => allowAttrType.Contains(h.heroType) && h.isAbleToShow(pd));

		// Orders by rank first: 0 for owned heroes, 1 for unowned heroes whose soul chips cover
		// the summon price at their starting star, and 2 for the rest, so the initial 3 is always
		// replaced. Example: owned A (0) against unowned B holding 30 chips with a price of 50 (2)
		// gives -1, so A comes first. Equal ranks fall back to HeroDBEntity.CompareTo with the
		// player's sort type.
		DataManager.Instance.orderingHeroForHeroList.Sort((a, b) =>
		{
			HeroDBEntity heroDBEntityA = new HeroDBEntity() { heroId = a.id };
			HeroDBEntity heroDBEntityB = new HeroDBEntity() { heroId = b.id };
			int signA = 3;
			int signB = 3;

			#region old sort
			if (pd.heroDictionary.ContainsKey(a.id))
			{
				// has hero
				heroDBEntityA = pd.heroDictionary[a.id];
				signA = 0;
			}
			else
			{
				// if hero can summoning
				signA = 2;


				//	  has soul chip  
				if (pd.itemDictionary.ContainsKey(a.soulGemItemId))
				{
					//cal hero
					ItemDBEntity soulChip = pd.itemDictionary[a.soulGemItemId];

					// Builds a temporary entity at the starting star so the summon price can be
					// read from its starPriceEntity.
					heroDBEntityA = new HeroDBEntity() { heroId = a.id };
					heroDBEntityA.star = a.startingStar;
					int price = heroDBEntityA.starPriceEntity.summonPrice;

					//	has enough soul chip
					if (soulChip.quantity >= price)
					{
						signA = 1;
					}
				}
			}

			if (pd.heroDictionary.ContainsKey(b.id))
			{
				// check B
				heroDBEntityB = pd.heroDictionary[b.id];
				signB = 0;
			}
			else
			{
				// if hero can summoning
				signB = 2;


				//	has soul chip  
				if (pd.itemDictionary.ContainsKey(b.soulGemItemId))
				{
					//cal hero
					ItemDBEntity soulChip = pd.itemDictionary[b.soulGemItemId];
					heroDBEntityB = new HeroDBEntity() { heroId = b.id };
					heroDBEntityB.star = b.startingStar;
					int price = heroDBEntityB.starPriceEntity.summonPrice;

					//	has enough soul chip
					if (soulChip.quantity >= price)
					{
						signB = 1;
					}
				}
			}

			int sign = signA.CompareTo(signB);
			if (sign != 0)
			{
				return sign;
			}
			#endregion
			// For unowned heroes, both entities here are temporary ones carrying only the id, or
			// the id and starting star.
			return heroDBEntityA.CompareTo(DataManager.Instance.GetPlayerData, heroDBEntityB, DataManager.Instance.clientPlayerData.heroSortType);
		});

		return DataManager.Instance.orderingHeroForHeroList;
	}


	private int getHeroSoulChipAmount(int heroSoulChipId)
	{

		PlayerData pd = DataManager.Instance.GetPlayerData;
		return pd.getItemQuantity(heroSoulChipId);
	}


	/// <summary>
	/// Returns the player's record for this hero, or null when the hero is not owned; Item_OnClick
	/// relies on that null to choose between details and summoning.
	/// </summary>
	private HeroDBEntity getHeroDBEntity(HeroExcelEntity heroExcelData)
	{

		PlayerData pd = DataManager.Instance.GetPlayerData;
		if (pd.heroDictionary.ContainsKey(heroExcelData.id))
		{
			return pd.heroDictionary[heroExcelData.id];
		}
		return null;
	}


	public override void Item_OnClick(int index, GameObject item)
	{

		PlayerData pd = DataManager.Instance.GetPlayerData;

		// index is the list position given to InitializeSItem when the item was built.
		HeroExcelEntity info = GetItemData<HeroExcelEntity>(index);

		HeroDBEntity hero = getHeroDBEntity(info);
		if (hero != null)
		{
			UI_MainUIManager.Instance.switchPanels(PanelName.HeroDetail, true,
												   hero,
												   null,
												   null,
												   null,
												   null,
												   null,
												   -1,
												   DlgInvokeFromTag.Normal.ToString());
		}
		else
		{
			// Runs the summon check locally against player data before offering the summon.
			SummonHeroGOP summonHeroGop_CHECK = new SummonHeroGOP(info.id);
			GameOPResultCode result = summonHeroGop_CHECK.check(pd);
			if (result.IsGeneralSuccsess())
			{
				// The confirm callback receives info.id, so the summon targets the clicked hero.
				UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, SummonHeroConfirmAction, info.id, SummonHeroCancelAction, UI_HeroListPanel.Instance.IfSummonHeroContentName, string.Empty);


			}
			else
			{
				// Shown when the summon check fails.
				UI_HeroGetFromPopUp.Instance.Show(info);
			}
		}
	}

	//确定召唤英雄处理
	public void SummonHeroConfirmAction(int heroId)
	{

		// SuccessSummonHeroAction is called with the server response.
		SummonHero_ClientRequest requestTemp = new SummonHero_ClientRequest(heroId, SuccessSummonHeroAction);
		bool resetTime = false;
		if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
		{
			resetTime = true;
		}
		requestTemp.DoGop_AndSendRequest();
	}


	//取消召唤英雄处理
	public void SummonHeroCancelAction()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	public void SuccessSummonHeroAction(SummonHeroResponse response)
	{

		if (response.result.IsGeneralSuccsess())
		{
			int heroId = response.heroId;


			UI_YesOrNoPopUp.Instance.Hide(true);

			PlayerData pd = DataManager.Instance.GetPlayerData;
			// Reloads the list so the new hero moves from the unsummoned items to the summoned
			// items before its picture is shown.
			RenewData();

			HeroDBEntity newHero = pd.getOneHero(heroId);
			UI_HeroBigPicturePopUp.Instance.Show(newHero, HeroBigPictureConfirmAction);
		}
		else
		{
			// On failure, the result code is shown as a text alert.
			TextAlertSystem.Instance.Show(response.result);
		}
	}

	public void HeroBigPictureConfirmAction()
	{
		UI_HeroBigPicturePopUp.Instance.Hide(true);
	}



	/// <summary>
	/// Refreshes only the items held in summonedListItemTable.
	/// </summary>
	public void UpdateShowType()
	{
		foreach (HeroListPanel_SummonedSItem item in summonedListItemTable.Values)
		{
			item.UpdateShowType();
		}
	}

	public enum EquipmentStatusIconName
	{
		s_NoEquip,
		s_Equipable,
		s_CannotEquip,
		s_Equiped
	}
}
