/*
 * Shows one mission row in one of three looks: finished, ready to claim, or not yet done. init
 * runs localization and hands the record to resetRecord, which writes the title, description and
 * display icon. It then picks a display method from the record's availability, its finished flag
 * and its current progress. Each display method swaps the main and title sprites and turns on
 * exactly one of the three state areas, and subclasses extend them with their own widgets. Any
 * widget reference may be left empty, because every write checks its target for null first.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class MissionSItemBase : MonoBehaviour
{
	public enum MissionState
	{
		Finish,
		AbleFinish,
		NotFinish
	}

	public Image imgMain;

	public Image imgTitle;

	public Text txtTitle;

	public Text txtDesc;

	public ItemObject itemIcon;

	public GridLayoutGroup itemGrid;

	public GameObject areaFinish;

	public GameObject areaAbleFinish;

	public GameObject areaNotFinish;

	public Text txtProgress;

	public Sprite sprMainFinish;

	public Sprite sprMainAbleFinish;

	public Sprite sprMainNotFinish;

	public Sprite sprTitleFinish;

	public Sprite sprTitleAbleFinish;

	public Sprite sprTitleNotFinish;

	public MissionRecordDBEntity missionRecord;

	public DorvimexTuple<int, int> progress;

	/// <summary>
	/// Runs localization first, then stores the record and fills the row through the virtual
	/// resetRecord, so any subclass override also runs from here.
	/// </summary>
	protected void init(MissionRecordDBEntity missionRecord)
	{
		LocalizationText.replaceAllTextUnderGameObject(base.gameObject);
		this.missionRecord = missionRecord;
		resetRecord(missionRecord);
	}

	public virtual void resetRecord(MissionRecordDBEntity missionRecord)
	{
		PlayerData getPlayerData = DataManager.Instance.GetPlayerData;
		this.missionRecord = missionRecord;
		// Clearing progress first stops displayNotYetFinfish from printing a count left over from
		// an earlier record; progress is only set again in the available, unfinished branch.
		progress = null;
		if (txtTitle != null)
		{
			txtTitle.text = missionRecord.excelData.getName;
		}
		if (txtDesc != null)
		{
			txtDesc.text = missionRecord.excelData.getDescription;
		}
		if (itemIcon != null)
		{
			itemIcon.setItem(new ItemDBEntity(missionRecord.excelData.displayItemId, 0, 0f));
		}
		if (!missionRecord.excelData.checkAvalible(getPlayerData, getPlayerData.missionController, false))
		{
			// progress is still null here, so this call leaves txtProgress alone and the
			// unavailability text written next stays.
			displayNotYetFinfish();
			if (txtProgress != null)
			{
				txtProgress.text = missionRecord.excelData.getNotAvalibleText(getPlayerData, getPlayerData.missionController);
			}
		}
		else if (missionRecord.isFinished)
		{
			displayFinish();
		}
		else
		{
			progress = missionRecord.getCurrentProgress(DataManager.Instance.GetPlayerData);
			bool hasFinish = missionRecord.excelData.checkAvalible(DataManager.Instance.GetPlayerData, DataManager.Instance.GetPlayerData.missionController, false);
			// The row becomes claimable once current progress reaches the target: 5/5 or 6/5 shows
			// the claim state, while 3/5 shows not yet done with the text "3/5".
			if (hasFinish && progress.item1 >= progress.item2)
			{
				displayAbleToFinish();
			}
			else
			{
				displayNotYetFinfish();
			}
		}
	}

	public virtual void displayFinish()
	{
		setImageSprite(imgMain, sprMainFinish);
		setImageSprite(imgTitle, sprTitleFinish);
		setGameObjectActive(areaFinish, true);
		setGameObjectActive(areaAbleFinish, false);
		setGameObjectActive(areaNotFinish, false);
	}

	public virtual void displayAbleToFinish()
	{
		setImageSprite(imgMain, sprMainAbleFinish);
		setImageSprite(imgTitle, sprTitleAbleFinish);
		setGameObjectActive(areaFinish, false);
		setGameObjectActive(areaAbleFinish, true);
		setGameObjectActive(areaNotFinish, false);
	}

	public virtual void displayNotYetFinfish()
	{
		setImageSprite(imgMain, sprMainNotFinish);
		setImageSprite(imgTitle, sprTitleNotFinish);
		setGameObjectActive(areaFinish, false);
		setGameObjectActive(areaAbleFinish, false);
		setGameObjectActive(areaNotFinish, true);
		if (txtProgress != null && progress != null)
		{
			txtProgress.text = string.Concat(progress.item1, "/", progress.item2);
		}
	}

	private void setImageSprite(Image img, Sprite spr)
	{
		if (img != null)
		{
			img.sprite = spr;
		}
	}

	public void setGameObjectActive(GameObject gameObj, bool isActive)
	{
		if (gameObj != null)
		{
			gameObj.SetActive(isActive);
		}
	}
}
