/*
 * Landing panel that opens the campaign screen, pushing the current scene onto the back stack
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorazonMainPanel : Sample_MultiUIPanelBase
{
    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void OnShow()
    {
    }

    public override void SaveConfig(Sample_UIWidgetConfig config)
    {
        base.SaveConfig(config);
    }

    public void onCampaignClick()
    {
        SampleHorazonUIManager.Instance.switchPanels(Sample_PanelName.Campaign, true);
    }
}
