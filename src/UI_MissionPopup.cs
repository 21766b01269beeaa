/*
 * Mission pop-up shared by the achievement and daily pages. The show type picks the title and is
 * saved with the panel config, so a reloaded panel restores both.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_MissionPopup : MultiUIPopUpPanel
{
	private MissionShowType m_showType;

	public Text txtTitle;

	public override void Initialize()
	{
		base.Initialize();
	}

	public void Show(MissionShowType showType)
	{
		m_showType = showType;
		Show(true);
		ShowTitle(showType);
	}

	protected override void OnShow()
	{
		base.OnShow();
	}

	public override UIWidgetConfig SaveConfig()
	{
		UIWidgetConfig uIWidgetConfig = base.SaveConfig();
		// Appended to the config parameters; OnLoadConfig reads it back as parameter 0.
		uIWidgetConfig.paramList.Add(m_showType);
		return uIWidgetConfig;
	}

	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		base.OnLoadConfig(config);
		m_showType = config.GetParamter<MissionShowType>(0);
		ShowTitle(m_showType);
	}

	public void ShowTitle(MissionShowType showType)
	{
		// Show types other than these two leave the title as it was.
		switch (showType)
		{
		case MissionShowType.Achievement:
			txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.MissionPage).getName;
			break;
		case MissionShowType.Daily:
			txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.DailyMissionPage).getName;
			break;
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		ShowPopUpAsFirstSibling(base.transform);
		UpdateBlackBackground();
		// The daily, mission and extend-list reminder checks run again each time the pop-up hides.
		NewContentReminder.Instance.checkDailyMission();
		NewContentReminder.Instance.checkMission();
		NewContentReminder.Instance.checkExtendList();
	}
}
