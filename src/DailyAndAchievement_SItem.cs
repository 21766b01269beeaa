/*
 * Fills one scroll-list entry for a mission, from either a personal mission record or a guild
 * mission record. Each SetParameter overload runs init first, then sets the display item, title
 * and description, and lays out the progress area through ShowProgressPanel. It then writes the
 * progress text and rebuilds the reward grid from the mission's bonus list. ShowProgressPanel
 * picks which widgets are visible and calls ChangeBackground to switch between the not-yet and
 * done sprite sets. Outside callers may then run setBlackMask and playCheckAnimation, and the next
 * init hides what they showed.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class DailyAndAchievement_SItem : ScrollViewSingleItem
{
	/// <summary>
	/// Sprites come in pairs: ChangeBackground applies the NotYet set for BG_Type.Normal and the
	/// Done set for BG_Type.GetReward, across the main, title and reward backgrounds.
	/// </summary>
	public Sprite sprBGNotYet;
	public Sprite sprTitleNotYet;
	public Sprite sprRewardNotYet;
	public Sprite sprBGDone;
	public Sprite sprTitleDone;
	public Sprite sprRewardDone;
	public MissionRecordDBEntity missionRecord;
	public Image Background;
	public Image TitleBackground;
	public Image RewardBackground;
	public ItemObject displayItemObject;
	public Text Title;
	public Text Description;
	public GameObject RewardGrid;
	public Text ProgressText;
	public Image GetRewardPicture;
	public Button GoToButton;
	/// <summary>
	/// Only the personal-mission SetParameter sets this; the guild overload leaves whatever value
	/// it already held.
	/// </summary>
	public System.Action<int> GoToTargetAction;
	public Image completeBlackMask;
	public Image ProgressBG;
	public GameObject completeCheck;
	public Text rewardTitle;
	public Text goButtonText;

	/// <summary>
	/// Guards the one-time label setup in init, since SetParameter runs again each time a recycled
	/// entry is reused for another mission.
	/// </summary>
	protected bool isInit = false;

	/// <summary>
	/// Chooses which sprite set ChangeBackground applies.
	/// </summary>
	public enum BG_Type
	{
		Normal,
		GetReward
	}
	
	/// <summary>
	/// Each layout maps to a widget visibility set in ShowProgressPanel; for guild missions it also
	/// chooses the progress text.
	/// </summary>
	public enum ProgressPanelType
	{
		GetReward,
		ProgressWithGoButton,
		ProgressWithoutGoButton,
		TimeIsNotReached,
		MissionComplete,
		DisableMission
	}

    /// <summary>
    /// Loads localized labels once, and hides the mask and check mark on every call, so a mask or
    /// check shown by setBlackMask or playCheckAnimation does not stay visible on reuse.
    /// </summary>
    protected virtual void init()
    {
        if(!isInit)
        {
            isInit = true;
            rewardTitle.text = PanelContentExcelManager.GetContentText("Mission_RewardTitle");
            goButtonText.text = PanelContentExcelManager.GetContentText("Mission_GoButtonText");
        }

        if(completeBlackMask != null)
        {
            completeBlackMask.gameObject.SetActive(false);
        }

        completeCheck.SetActive(false);
    }

	public void SetParameter(MissionRecordDBEntity missionRecord, ProgressPanelType progressPanelType, System.Action<int> _goToTargetAction)
	{
		this.missionRecord = missionRecord;
        init();

		displayItemObject.setItem(new ItemDBEntity(missionRecord.excelData.displayItemId, 0, 0f));
		Title.text = missionRecord.excelData.getName;
		Description.text = missionRecord.excelData.getDescription;
		GoToTargetAction = _goToTargetAction;

		ShowProgressPanel(progressPanelType);
		ProgressText.text = getProgressText(missionRecord);


		// Old reward entries are destroyed before new ones load, so a reused entry never keeps
		// rewards from its previous mission; an empty bonus list leaves the grid empty.
		MultiUIPanelBase.DestroyAllChildGameObject(RewardGrid.gameObject);
		foreach(ItemDBEntity bonus in  missionRecord.excelData.bonusItemList)
		{
			// The loaded prefab must carry a RewardItem component, since SetParameter is called on
			// it directly.
			GameObject reward = UI_PrefabLoader.Load(PrefabName.RewardItem, RewardGrid, this.GetType());
			RewardItem rewardItem = reward.GetComponent<RewardItem>();
			rewardItem.SetParameter(bonus);
		}

	}


	/// <summary>
	/// Unlike the personal overload, this one stores neither missionRecord nor GoToTargetAction,
	/// and its progress text follows the panel type rather than the counts.
	/// </summary>
	public void SetParameter(GuildMissionRecordDBEntity missionRecord,ProgressPanelType progressPanelType)
	{
        init();

		displayItemObject.setItem(new ItemDBEntity(missionRecord.excelData.displayItemId, 0, 0f));
		Title.text = missionRecord.excelData.getName;
		Description.text = missionRecord.excelData.getDescription;

		ShowProgressPanel(progressPanelType);
		ProgressText.text = getProgressText(missionRecord,progressPanelType);
		
		MultiUIPanelBase.DestroyAllChildGameObject(RewardGrid.gameObject);
        foreach (ItemDBEntity bonus in missionRecord.excelData.bonusItemList)
        {
            GameObject reward = UI_PrefabLoader.Load(PrefabName.RewardItem, RewardGrid, this.GetType());
            RewardItem rewardItem = reward.GetComponent<RewardItem>();
            rewardItem.SetParameter(bonus);
        }

	}

	/// <summary>
	/// Returns empty once item1 reaches item2, so finished missions show no count. An unfinished
	/// TimeEvent mission gets the localized not-finished text; any other unfinished mission gets
	/// item1/item2, e.g. progress (3, 10) gives "3/10" and (10, 10) gives empty.
	/// </summary>
	protected string getProgressText(MissionRecordDBEntity missionData)
	{
		string needText = string.Empty;

		DorvimexTuple<int, int> progress = missionData.getCurrentProgress(DataManager.Instance.GetPlayerData);

		bool isMissionDone = progress.item1 >= progress.item2;

		if(missionData.excelData.missionRequireType == Dorvimex.Game.Utilities.MissionRequireType.TimeEvent)
		{
			if(isMissionDone)
			{
			}
			else
			{
				needText = PanelContentExcelManager.GetContentText("Mission_TimeEvent_NotFinish");
			}
		}
		else
		{
			if(!isMissionDone)
			{
				needText = progress.item1.ToString() + "/" + progress.item2.ToString();
			}	
		}
		return needText;
	}


	/// <summary>
	/// Text depends only on progressPanelType: MissionComplete and DisableMission give localized
	/// text, ProgressWithoutGoButton gives item1/item2 such as "2/5", and every other type returns
	/// empty.
	/// </summary>
	protected string getProgressText(GuildMissionRecordDBEntity missionData,ProgressPanelType progressPanelType)
	{
		string needText = string.Empty;
		
		DorvimexTuple<int, int> progress = missionData.getCurrentProgress(DataManager.Instance.GetPlayerData.guildContainer);
		
		bool isMissionDone = progress.item1 >= progress.item2;

		switch(progressPanelType)
		{
		case ProgressPanelType.MissionComplete:
			needText = PanelContentExcelManager.GetContentText ("Guild_Mission_Complete");
			break;
		case ProgressPanelType.ProgressWithoutGoButton:
			needText = progress.item1.ToString () + "/" + progress.item2.ToString ();
			break;
		case ProgressPanelType.DisableMission:
			needText = PanelContentExcelManager.GetContentText ("Guild_Mission_Not_Open");
			// The localized string is used as a format pattern with the mission's requireLevel as
			// argument 0.
			needText = string.Format(needText,missionData.excelData.requireLevel);
			break;

		}
		return needText;
	}

	/// <summary>
	/// Leaves the layout untouched if any of the three checked widgets is null. Only
	/// ProgressWithGoButton shows the go button, and every type shows the progress text. GetReward
	/// and MissionComplete use the done sprites, but only GetReward shows the reward picture.
	/// MissionComplete and DisableMission hide the progress background.
	/// </summary>
	public void ShowProgressPanel(ProgressPanelType progressPanelType)
	{
		if(GoToButton == null || ProgressText == null || GetRewardPicture == null)
		{
			return;
		}

		switch(progressPanelType)
		{
		case ProgressPanelType.GetReward:
			ChangeBackground(BG_Type.GetReward);
			GoToButton.gameObject.SetActive(false);
			ProgressText.gameObject.SetActive(true);
			GetRewardPicture.gameObject.SetActive(true);
			ProgressBG.gameObject.SetActive(true);
			break;
		case ProgressPanelType.ProgressWithGoButton:
			ChangeBackground(BG_Type.Normal);
			GoToButton.gameObject.SetActive(true);
			ProgressText.gameObject.SetActive(true);
			GetRewardPicture.gameObject.SetActive(false);
			ProgressBG.gameObject.SetActive(true);
			break;
		case ProgressPanelType.ProgressWithoutGoButton:
			ChangeBackground(BG_Type.Normal);
			GoToButton.gameObject.SetActive(false);
			ProgressText.gameObject.SetActive(true);
			GetRewardPicture.gameObject.SetActive(false);
			ProgressBG.gameObject.SetActive(true);
			break;
		case ProgressPanelType.TimeIsNotReached:
			ChangeBackground(BG_Type.Normal);
			GoToButton.gameObject.SetActive(false);
			ProgressText.gameObject.SetActive(true);
			GetRewardPicture.gameObject.SetActive(false);
			ProgressBG.gameObject.SetActive(true);
			break;
		case ProgressPanelType.MissionComplete:
			ChangeBackground(BG_Type.GetReward);
			GoToButton.gameObject.SetActive(false);
			ProgressText.gameObject.SetActive(true);
			ProgressBG.gameObject.SetActive(false);
			GetRewardPicture.gameObject.SetActive(false);
			break;
		case ProgressPanelType.DisableMission:
			ChangeBackground(BG_Type.Normal);
			GoToButton.gameObject.SetActive(false);
			ProgressText.gameObject.SetActive(true);
			ProgressBG.gameObject.SetActive(false);
			GetRewardPicture.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Background is used without a null check; the title and reward backgrounds are skipped when
	/// null.
	/// </summary>
	public void ChangeBackground(BG_Type type)
	{
		switch(type)
		{
		case BG_Type.Normal:
			Background.sprite = sprBGNotYet;
			if(TitleBackground != null)
			{
				TitleBackground.sprite = sprTitleNotYet;
			}
			if(RewardBackground != null)
			{
				RewardBackground.sprite = sprRewardNotYet;
			}
			break;
		case BG_Type.GetReward:
			Background.sprite = sprBGDone;
			if(TitleBackground != null)
			{
				TitleBackground.sprite = sprTitleDone;
			}
			if(RewardBackground != null)
			{
				RewardBackground.sprite = sprRewardDone;
			}
			break;
		}
	}

    /// <summary>
    /// The mask stays visible until the next init hides it.
    /// </summary>
    public void setBlackMask()
    {
        if (completeBlackMask != null)
        {
            completeBlackMask.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// completeCheck needs an Animator component; the object is activated and then sent the Show
    /// trigger.
    /// </summary>
    public void playCheckAnimation()
    {
        completeCheck.SetActive(true);
        completeCheck.GetComponent<Animator>().SetTrigger("Show");
    }

	/// <summary>
	/// Does nothing if no callback was given; otherwise passes this entry's m_Index.
	/// </summary>
	public void GoToButton_OnClick()
	{
		if(GoToTargetAction != null)
		{
			GoToTargetAction(m_Index);
		}
	} 
}
