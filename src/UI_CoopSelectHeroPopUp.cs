/*
 * Hero picker popup that lists the player's heroes, limited to those the given stage allows when a
 * stage is passed, and hands the clicked hero to a caller-supplied callback. Show(callback, stage)
 * stores both, builds the grid and then opens the panel; a click calls the callback and hides the
 * panel. The sort button cycles the saved sort type and rebuilds the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

using UnityEngine.UI;


public class UI_CoopSelectHeroPopUp : MultiUIPopUpPanel, IBlackGroundOnClick  {

	private static UI_CoopSelectHeroPopUp m_instance = null;
	public static UI_CoopSelectHeroPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopSelectHeroPopUp>();
			}
			return m_instance;
		}
	}

	private System.Action<HeroDBEntity> callbackFunc = null;

	public GridLayoutGroup grid;

	public Text txt_SortButton;

	CampaignStageExcelEntity stageData = null;

	///////////////////
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}
	
	///////////////////
	public void Show(System.Action<HeroDBEntity> callbackFunc, CampaignStageExcelEntity stageData = null)
	{
		this.callbackFunc = callbackFunc;
		this.stageData = stageData;
		RenewHeroArea();
		this.Show(true);
	}
	
	public void RenewHeroArea () {
		this.txt_SortButton.text = PanelContentExcelManager.GetContentText(DataManager.Instance.clientPlayerData.heroSortType.ToString());
		DestroyAllChildGameObject(grid.gameObject);

		List<HeroDBEntity> heroList = new List<HeroDBEntity>();

		foreach (KeyValuePair<int, HeroDBEntity> pair in DataManager.Instance.GetPlayerData.heroDictionary) {
			// A null stage means every hero is listed.
			if(stageData == null || this.stageData.isAllowToEnter(pair.Value.heroExcelEntity)){
				heroList.Add(pair.Value);
			}
		}

		// Sorted with the sort type stored in the client data, so the order persists between
		// openings.
		heroList.Sort((HeroDBEntity x, HeroDBEntity y) => {
			return x.CompareTo(DataManager.Instance.GetPlayerData, y, DataManager.Instance.clientPlayerData.heroSortType);
		});
		
		foreach (HeroDBEntity heroData in heroList) {

			GameObject itemObj =  UI_PrefabLoader.Load(PrefabName.TeamArrangePanel_SItem, grid.gameObject, this.GetType());
			TeamArrangePanel_SItem item = itemObj.GetComponent<TeamArrangePanel_SItem>();
			item.SetInformation(heroData, TeamArrangePanel_SItem.ShowType.Common);
			item.ActiveSelectHint(false);
			item.setCallback(onClickCallback);
		}
	}

	void onClickCallback(TeamArrangePanel_SItem sitem){
		// The hero is looked up by the item's heroId. The panel hides even when no callback was
		// given.
		if(callbackFunc != null){
			callbackFunc(DataManager.Instance.GetPlayerData.heroDictionary[sitem.heroId]);
		}
		this.Hide();
	}

	public void onClick_SortingType () {
		int count = System.Enum.GetValues(typeof(HeroSortingType)).Length;

		// Adding count keeps the sum non-negative before the modulo. Example with 4 values: value
		// 3 gives (3 + 1 + 4) % 4 = 0, which wraps to the first value.
		int nextT = ((int)DataManager.Instance.clientPlayerData.heroSortType + 1 + count) % count;
		DataManager.Instance.clientPlayerData.heroSortType = (HeroSortingType)nextT;
		this.RenewHeroArea();

		// Saved after the rebuild so the chosen sort type survives restarts.
		DataManager.Instance.saveClientCacheData();
	}


	////////////////////////// IBlackGround On Click
	public void BlackBackground_OnClick () {
		Hide(true);
	}


}
