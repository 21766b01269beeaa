/// <summary>
/// Tooltip content names, one for each tooltip layout.
/// </summary>
public enum ToolTipContentName
{
	StageInformation_ToolTip_Content,
	ApInformation_ToolTip,
	BattleResultItemToolTip,
	SkillDescription,
	HeroSkill_ToolTipContent,
	NewToolTipContent_Item
}
