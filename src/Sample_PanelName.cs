/// <summary>
/// Sample panel names: main, hero, campaign, item and hint campaign.
/// </summary>
public enum Sample_PanelName
{
	Main,
	Hero,
	Campaign,
	Item,
	HintCampaign
}
