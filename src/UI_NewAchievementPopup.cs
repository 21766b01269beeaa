/*
 * Lists achievement groups as rows sorted with claimable groups first, plus a bar for how many
 * groups are fully done. OnShow builds one SItemDataForSort per group, counts finished groups,
 * sorts, and starts a coroutine that spawns one row per frame into missionTable, keyed by group
 * id. isDoneLoading blocks claiming and re-sorting until every row exists. Claiming sends a finish
 * request, and a successful reply shows the rewards, refreshes every row and reorders the grid.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_NewAchievementPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private Dictionary<int, NewAchievementSItem> missionTable = new Dictionary<int, NewAchievementSItem>();

	private static UI_NewAchievementPopup m_instance;

	public GridLayoutGroup missionGrid;

	public Image imgBarFinishAchievement;

	public Text txtFinishAchievement;

	private Coroutine dynamicLoadingCoroutine;

	private bool isDoneLoading;

	public static UI_NewAchievementPopup Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewAchievementPopup>();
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

	protected override void OnShow()
	{
		PlayerData getPlayerData = DataManager.Instance.GetPlayerData;
		base.OnShow();
		int finishedGroupCount = 0;
		int groupCount = 0;
		List<NewAchievementSItem.SItemDataForSort> list = new List<NewAchievementSItem.SItemDataForSort>();
		MultiUIPanelBase.DestroyAllChildGameObject(missionGrid.gameObject);
		missionTable.Clear();
		// finishedGroupCount counts fully completed groups, groupCount all groups, including those without a row.
		foreach (KeyValuePair<int, List<MissionExcelEntity>> dictByAchievementGroup in MissionExcelManager.Instance.dictByAchievementGroupTable)
		{
			NewAchievementSItem.SItemDataForSort sItemDataForSort = new NewAchievementSItem.SItemDataForSort
			{
				groupId = dictByAchievementGroup.Key,
				excelDatas = dictByAchievementGroup.Value
			};
			groupCount++;
			// computeData fills finalRecord, so the null check below must come after it.
			if (sItemDataForSort.computeData())
			{
				finishedGroupCount++;
			}
			// Groups with no record get no row but still count toward groupCount.
			if (sItemDataForSort.finalRecord != null)
			{
				list.Add(sItemDataForSort);
			}
		}
		sortData(list);
		// With no groups groupCount is 0, giving NaN for the fill.
		float t = (float)finishedGroupCount / groupCount;
		imgBarFinishAchievement.fillAmount = Mathf.Clamp01(t);
		txtFinishAchievement.text = finishedGroupCount + "/" + groupCount;
		// The handle is kept so that the next load can stop this one if it is still running.
		dynamicLoadingCoroutine = StartCoroutine(dynamicLoading(list));
	}

	public IEnumerator dynamicLoading(List<NewAchievementSItem.SItemDataForSort> sortingDatas)
	{
		// This part runs inside StartCoroutine before OnShow stores the new handle, so
		// dynamicLoadingCoroutine still points to any earlier load, and that load is stopped.
		isDoneLoading = false;
		if (dynamicLoadingCoroutine != null)
		{
			StopCoroutine(dynamicLoadingCoroutine);
		}
		MultiUIPanelBase.DestroyAllChildGameObject(missionGrid.gameObject);
		missionGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		missionTable.Clear();
		foreach (NewAchievementSItem.SItemDataForSort data in sortingDatas)
		{
			GameObject gameObj = UI_PrefabLoader.Load(typeof(NewAchievementSItem).ToString(), missionGrid.gameObject, GetType());
			NewAchievementSItem sitem = gameObj.GetComponent<NewAchievementSItem>();
			sitem.init(data, onClick_MissionMain);
			// Dictionary.Add throws on a repeated group id, which would end the load with
			// isDoneLoading still false.
			missionTable.Add(data.finalRecord.excelData.groupId, sitem);
			// Spawning one row per frame spreads the cost of a long list over many frames.
			yield return null;
		}
		dynamicLoadingCoroutine = null;
		isDoneLoading = true;
	}

	protected override void OnHide()
	{
		base.OnHide();
		NewContentReminder.Instance.checkDailyMission();
		NewContentReminder.Instance.checkMission();
		NewContentReminder.Instance.checkHero();
		NewContentReminder.Instance.checkItemListReminder();
	}

	private void sortData(List<NewAchievementSItem.SItemDataForSort> list)
	{
		// Sorts ascending by rank, with group id breaking ties. For example, g4 at rank 2, g9 at
		// rank 1 and g1 at rank 2 end up ordered g9, g1, g4.
		list.Sort(delegate(NewAchievementSItem.SItemDataForSort x, NewAchievementSItem.SItemDataForSort y)
		{
			int xValue = x.getSortingValue();
			int yValue = y.getSortingValue();
			if (xValue != yValue)
			{
				return xValue.CompareTo(yValue);
			}
			return x.finalRecord.excelData.groupId.CompareTo(y.finalRecord.excelData.groupId);
		});
	}

	/// <summary>
	/// Recomputes each group from the current records, then redraws its row with the finalRecord
	/// that computeData picked.
	/// </summary>
	public void resetAllMissions()
	{
		foreach (KeyValuePair<int, NewAchievementSItem> item in missionTable)
		{
			item.Value.data.computeData();
			item.Value.resetRecord(item.Value.data.finalRecord);
		}
	}

	/// <summary>
	/// Reorders rows in place, because moving each one to last sibling in sorted order leaves the
	/// grid in that order. Does nothing while rows are still loading.
	/// </summary>
	public void sortPositions()
	{
		if (isDoneLoading)
		{
			List<NewAchievementSItem.SItemDataForSort> datas = missionTable.Values.Select((NewAchievementSItem a) => a.data).ToList();
			sortData(datas);
			foreach (NewAchievementSItem.SItemDataForSort item in datas)
			{
				if (missionTable.ContainsKey(item.groupId))
				{
					missionTable[item.groupId].transform.SetAsLastSibling();
				}
			}
		}
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}

	public void onClick_FinishAllMission()
	{
		if (!isDoneLoading)
		{
			return;
		}
		List<int> list = new List<int>();
		foreach (KeyValuePair<int, NewAchievementSItem> item in missionTable)
		{
			// Only unfinished rows whose current progress meets the target are claimed, and no
			// request is sent when none qualify.
			if (item.Value.missionRecord != null && !item.Value.missionRecord.isFinished)
			{
				DorvimexTuple<int, int> currentProgress = item.Value.missionRecord.getCurrentProgress(DataManager.Instance.GetPlayerData);
				if (currentProgress.item1 >= currentProgress.item2)
				{
					list.Add(item.Value.missionRecord.missionId);
				}
			}
		}
		if (list.Count > 0)
		{
			new FinishMissionClientRequest(list, onFinishMissionResponse).doGopSendRequest();
		}
	}

	/// <summary>
	/// Claims just this row's mission; the reply decides whether it succeeded.
	/// </summary>
	public void onClick_MissionMain(NewAchievementSItem sitem)
	{
		if (isDoneLoading)
		{
			List<int> cells = new List<int>
			{
				sitem.missionRecord.missionId
			};
			new FinishMissionClientRequest(cells, onFinishMissionResponse).doGopSendRequest();
		}
	}

	public void onFinishMissionResponse(FinishMissionResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			string contentText = PanelContentExcelManager.GetContentText("GetRewardTitle");
			List<ItemDBEntity> list = new List<ItemDBEntity>();
			// Rewards are looked up in the mission table for each id the reply lists, and unknown
			// ids add nothing.
			foreach (int item in response.missionId)
			{
				MissionExcelEntity dataByID = MissionExcelManager.Instance.GetDataByID(item);
				if (dataByID != null)
				{
					foreach (ItemDBEntity bonusItem in dataByID.bonusItemList)
					{
						list.Add(bonusItem);
					}
				}
			}
			UI_ConfirmOnlyPopUp.Instance.Show(contentText, list);
			UI_MainUIManager.Instance.RenewResourcesPanelAction();
			if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count > 0)
			{
				UI_PlayerLevelUpPopUp.Instance.Show();
			}
			UI_PlayerRoughInfoPanel.Instance.RenewData();
			// Rows are refreshed before sorting, because the sort ranks use the recomputed data.
			resetAllMissions();
			sortPositions();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
