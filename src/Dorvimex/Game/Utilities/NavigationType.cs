namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Navigation targets: the screens from None to Guild are 0 to 11, and the three link kinds are
	/// 20, 30 and 40.
	/// </summary>
	public enum NavigationType
	{
		None,
		XOperation,
		Campaign,
		GoldOrExp,
		Weekday,
		ExtraStage,
		Arena,
		FarQuest,
		Gacha,
		HeroPage,
		ItemPage,
		Guild,
		HyperLink = 20,
		PopUpLink = 30,
		PanelLink = 40
	}
}
