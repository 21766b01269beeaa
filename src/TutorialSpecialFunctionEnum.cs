/// <summary>
/// Special tutorial functions; None is 0 and each popup opener is a multiple of ten.
/// </summary>
public enum TutorialSpecialFunctionEnum
{
	None,
	OpenDailyBonusPopup = 10,
	OpenMonthXOPPopup = 20,
	OpenGainItemByFlagPopup = 30,
	OpenInviteXOPPopup = 40
}
