/*
 * Extends the mission row for achievement groups, where one row stands for a chain of missions.
 * SItemDataForSort gathers a group's missions, counts its finished records and picks the record
 * the row shows; the popup sorts rows on getSortingValue. The row adds star fills for the group's
 * share of finished missions and a progress bar. It also shows the shown record's first bonus
 * item, which is hidden once that record is finished.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class NewAchievementSItem : MissionSItemBase
{
	public class SItemDataForSort
	{
		public int groupId;

		public List<MissionExcelEntity> excelDatas = new List<MissionExcelEntity>();

		public int countFinish;

		public int countAll;

		public MissionRecordDBEntity finalRecord;

		/// <summary>
		/// Ranks rows for an ascending sort: 1 is ready to claim, 2 is in progress and 3 is done.
		/// finalRecord must be set, so call computeData first and use this only on groups that got
		/// a record.
		/// </summary>
		public int getSortingValue()
		{
			if (countFinish == countAll)
			{
				return 3;
			}
			if (finalRecord.isFinished)
			{
				return 3;
			}
			DorvimexTuple<int, int> currentProgress = finalRecord.getCurrentProgress(DataManager.Instance.GetPlayerData);
			if (currentProgress.item1 >= currentProgress.item2)
			{
				return 1;
			}
			return 2;
		}

		/// <summary>
		/// Walks the group in order. Finished records are counted, and each unfinished one replaces
		/// finalRecord, so the last unfinished record wins. Missions with no record are neither
		/// counted nor shown. When every mission is finished, the last finished record is shown and
		/// true is returned; an empty group returns false with finalRecord null.
		/// </summary>
		public bool computeData()
		{
			finalRecord = null;
			List<MissionRecordDBEntity> list = new List<MissionRecordDBEntity>();
			foreach (MissionExcelEntity excelData in excelDatas)
			{
				if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(excelData.id))
				{
					if (DataManager.Instance.GetPlayerData.missionController.recordTable[excelData.id].isFinished)
					{
						list.Add(DataManager.Instance.GetPlayerData.missionController.recordTable[excelData.id]);
					}
					else
					{
						finalRecord = DataManager.Instance.GetPlayerData.missionController.recordTable[excelData.id];
					}
				}
			}
			countFinish = list.Count;
			countAll = excelDatas.Count;
			if (countAll > 0 && countAll == countFinish)
			{
				finalRecord = list.Last();
				return true;
			}
			return false;
		}
	}

	public System.Action<NewAchievementSItem> onClickCallback;

	public List<Image> stars;

	public Image imgProgressBar;

	public SItemDataForSort data;

	public ItemObject firstGainItemObject;

	private bool hasFirstItemShow = true;

	public void init(SItemDataForSort data, System.Action<NewAchievementSItem> onClickCallback = null)
	{
		// data must be stored before the base init, because that call reaches the resetRecord
		// override, which reads it.
		this.data = data;
		this.onClickCallback = onClickCallback;
		init(data.finalRecord);
		if (data.finalRecord != null && data.finalRecord.excelData != null)
		{
			if (data.finalRecord.excelData.bonusItemList.Count > 0)
			{
				firstGainItemObject.setItem(data.finalRecord.excelData.bonusItemList.First());
				hasFirstItemShow = true;
			}
			else
			{
				hasFirstItemShow = false;
			}
		}
	}

	public override void resetRecord(MissionRecordDBEntity missionRecord)
	{
		base.resetRecord(missionRecord);
		// Spreads completed missions over the stars; with 3 stars and 2 of 4 done, filledStars is 1.5,
		// giving fills 1, 0.5, 0.
		float filledStars = (float)stars.Count * data.countFinish / data.countAll;
		for (int i = 0; i < stars.Count; i++)
		{
			float value = filledStars - i;
			value = Mathf.Clamp01(value);
			stars[i].fillAmount = value;
		}
		if (data.finalRecord != null && data.finalRecord.excelData != null)
		{
			if (data.finalRecord.excelData.bonusItemList.Count > 0)
			{
				firstGainItemObject.setItem(data.finalRecord.excelData.bonusItemList.First());
				hasFirstItemShow = true;
			}
			else
			{
				hasFirstItemShow = false;
			}
		}
	}

	public void Onclick()
	{
		if (onClickCallback != null)
		{
			onClickCallback(this);
		}
	}

	public override void displayAbleToFinish()
	{
		base.displayAbleToFinish();
		firstGainItemObject.gameObject.SetActive(hasFirstItemShow);
	}

	public override void displayFinish()
	{
		base.displayFinish();
		firstGainItemObject.gameObject.SetActive(false);
	}

	public override void displayNotYetFinfish()
	{
		base.displayNotYetFinfish();
		firstGainItemObject.gameObject.SetActive(hasFirstItemShow);
		if (progress != null)
		{
			// The fill is current progress over target, so 3 of 5 gives 0.6. progress is null when
			// the mission is unavailable, and the bar then keeps its last fill.
			float t = (float)progress.item1 / (float)progress.item2;
			imgProgressBar.fillAmount = Mathf.Clamp01(t);
		}
	}
}
