/*
 * Static shortcuts that switch the main UI manager to the black shop or main page panel, and
 * refresh the resource displays.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public static class ActionPool
{
    public static void GoToBlackMerchantAction(bool saveConfig)
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.BlackShop, saveConfig);
    }

    public static void GoToMainPageAction(bool saveConfig)
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.MainPage, saveConfig);
    }

    /// <summary>
    /// Refreshes three resource views in turn through their singleton instances.
    /// </summary>
    public static void RenewResourcesPanelAction()
    {
        UI_ResourcesPanel.Instance.RenewData();
        UI_PartialResourcePanel.Instance.RenewData();
        UI_MainPagePanel.Instance.renewResourceAction();
    }
}
