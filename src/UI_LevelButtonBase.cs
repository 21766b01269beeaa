/*
 * Shared base for buttons gated by a sub-system level constraint. onClick checks the gate and
 * either shows a 1.5-second alert explaining why the feature is locked or invokes onSuccessEvent.
 * Derived classes override init, updateByMain and Update to refresh their look.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.Events;

public class UI_LevelButtonBase : MonoBehaviour
{
	public SubSystemType levelConstraintType;

	[SerializeField]
	public Image image = null;

	public UnityEvent onSuccessEvent;

	private Button currentButton;

	public string campaignEpisodeConstrintName = string.Empty;

	/// <summary>
	/// Looked up by the constraint's enum name on every access, and may be null when no row
	/// matches.
	/// </summary>
	protected LevelConstraintExcelEntity entity {
		get {
			return LevelConstraintExcelManager.Instance.GetDataByID(levelConstraintType.ToString());
		}
	}

	// Use this for initialization
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		if (currentButton == null)
		{
			currentButton = this.GetComponent<Button> ();
		}
		// Each time the object is enabled, the button's animator receives its normal trigger,
		// which resets its visual state.
		if (currentButton != null && currentButton.animator != null)
		{
			currentButton.animator.SetTrigger (currentButton.animationTriggers.normalTrigger);
		}
	}

	virtual public void init()
	{
	}

	// Update is called once per frame
	virtual protected void Update()
	{
	}

	virtual public void updateByMain()
	{
		
	}

	virtual public void onClick()
	{
		if (levelConstraintType == SubSystemType.CampaignFunction)
		{
			var episodeEntity = CampaignEpisodeExcelManager.Instance.GetDataByID (campaignEpisodeConstrintName);
			if (episodeEntity == null)
			{
				TextAlertSystem.Instance.Show (GameOPResultCode.SystemError, 1.5f);
			}else
			{
				// Only the first failing condition is reported. A failing condition other than
				// Level or Progress blocks success without showing an alert. For Level, the first
				// value in item2 is shown as the required level; for Progress, it is a stage ID
				// whose name is shown.
				var conds = Dorvimex.Game.Utilities.UtilitiesFunctions.getCampaignValids(episodeEntity.unlock, DataManager.Instance.GetPlayerData);
				var isSucceed = true;
				foreach (var i in conds)
				{
					if (i.item3 == false)
					{
						isSucceed = false;
						if (i.item1 == CampaignCondition.Level)
						{
							TextAlertSystem.Instance.Show (GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, episodeEntity.episodeName, i.item2.First());
						} else if (i.item1 == CampaignCondition.Progress)
						{
							var stageEntity = CampaignStageExcelManager.Instance.GetDataByID (i.item2.First());
							TextAlertSystem.Instance.Show (GameOPResultCode.SubSystem_CampaignProgressNotReach, 1.5f, episodeEntity.episodeName, stageEntity.getName);
						}
						break;
					}
				}
				if (isSucceed == true)
				{
					onSuccessEvent.Invoke ();
				}
			}

		}
		else if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(levelConstraintType) == false)
		{
			// With enable type Enable, a locked sub-system reports the required level, which is 0
			// when no constraint entry exists. DisableAndGrey reports the feature as coming later,
			// and DisableAndDisappear shows nothing.
			var type = DataManager.Instance.GetPlayerData.getSubSystemEnableType (levelConstraintType.ToString());
			var name = entity != null ? entity.getName : string.Empty;
			var lvRequire = entity != null ? entity.levelRequire : 0;
			if (type == SubSystemEnableType.Enable)
			{
				TextAlertSystem.Instance.Show (GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, name, lvRequire.ToString());
			} else if (type == SubSystemEnableType.DisableAndGrey)
			{
				TextAlertSystem.Instance.Show (GameOPResultCode.SubSystemAvalibleInFuture, 1.5f, name);
			}
		} else
		{
			onSuccessEvent.Invoke();
		}
	}
}
