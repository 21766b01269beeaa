/// <summary>
/// Two subpanel pages: Page1 is 0 and Page2 is 1.
/// </summary>
public enum GachaSubPanelPage
{
    Page1,
    Page2,
}
