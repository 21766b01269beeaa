/*
 * Level button that highlights, greys out or hides itself according to the player's sub-system
 * enable type and unlock state. updateByMain extends the base refresh, and init sets the label
 * through replaceText.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dorvimex.Game.Utilities;

public class UI_GeneralLevelButton : UI_LevelButtonBase, IReplaceTextByLocalization
{
	public GameObject reminder;

	public UnityEvent settingReminderEvent;

	public Text buttonName;

	override public void init()
	{
		replaceText ();
	}

	override public void updateByMain()
	{
		base.updateByMain ();
		bool isAvalible = false;
		// The enable type is looked up by the constraint's enum name; any type other than the
		// three handled below leaves the button unchanged.
		var type = DataManager.Instance.GetPlayerData.getSubSystemEnableType (levelConstraintType.ToString());
		if (type == SubSystemEnableType.Enable)
		{
			if (levelConstraintType == SubSystemType.CampaignFunction)
			{
				// Campaign buttons are unlocked by the episode's unlock conditions rather than by
				// the sub-system flag, and a missing episode counts as locked.
				var episodeEntity = CampaignEpisodeExcelManager.Instance.GetDataByID (campaignEpisodeConstrintName);
				if (episodeEntity == null)
				{
					isAvalible = false;
				}else
				{
					isAvalible = Dorvimex.Game.Utilities.UtilitiesFunctions.campaignValidCheck (episodeEntity.unlock, DataManager.Instance.GetPlayerData);
				}
			}
			else if (DataManager.Instance.GetPlayerData.isSubSystemAvalible (levelConstraintType))
			{
				isAvalible = true;
			} else
			{
				isAvalible = false;
			}
			if (isAvalible)
			{
                image.color = Color.white;
                if (reminder != null)
                {
				    reminder.SetActive (true);
                }
				// Fired on every update pass while the button is available, not only the first
				// time.
				settingReminderEvent.Invoke ();
			} else
			{
                image.color = Color.grey;
                if (reminder != null)
                {
				    reminder.SetActive (false);
                }
			}
		} else if (type == SubSystemEnableType.DisableAndGrey)
		{
            image.color = Color.grey;
            if (reminder != null)
            {
			    reminder.SetActive (false);
            }
		} else if (type == SubSystemEnableType.DisableAndDisappear)
		{
			this.gameObject.SetActive (false);
		} 

	}

	public void replaceText()
	{
		if (buttonName != null)
		{
			// Campaign buttons take the episode name and others the level-constraint entry's name;
			// the text stays as it is when the lookup returns null.
			if (levelConstraintType == SubSystemType.CampaignFunction)
			{
				var episodeEntity = CampaignEpisodeExcelManager.Instance.GetDataByID (campaignEpisodeConstrintName);
				if (episodeEntity != null)
				{
					buttonName.text = episodeEntity.episodeName;
				}
			} else
			{
				if (entity != null)
				{
					buttonName.text = entity.getName;
				}
			}
		}
	}
}
