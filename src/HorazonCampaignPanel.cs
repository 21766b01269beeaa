/*
 * Panel that shows a campaign index from 0 to 7, steps it with wrap-around buttons, keeps it as
 * the first config parameter, and can open the alert panel on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorazonCampaignPanel : Sample_MultiUIPanelBase
{
    private static readonly int TOTAL_CAMPAIGN = 8;
    private int _campaignNumber;
    /// <summary>
    /// Each assignment also refreshes the label, so txtNumber must be wired first; the value is not
    /// range-checked.
    /// </summary>
    public int campaignNumber
    {
        get
        {
            return _campaignNumber;
        }
        set
        {
            _campaignNumber = value;
            txtNumber.text = _campaignNumber.ToString();
        }
    }

    public Text txtNumber;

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
        try
        {
            // A missing, null or non-int first parameter falls back to 0.
            campaignNumber = (int)config.paramList[0];
        }
        catch (System.Exception)
        {
            campaignNumber = 0;
        }
    }

    public override Sample_UIWidgetConfig LoadConfig()
    {
        Sample_UIWidgetConfig config = base.LoadConfig();
        config.paramList.Add(campaignNumber);
        return config;
    }

    public void onLeftClick()
    {
        // Adding the total keeps the operand non-negative: from 0, (0 - 1 + 8) % 8 = 7.
        campaignNumber = (campaignNumber - 1 + TOTAL_CAMPAIGN) % TOTAL_CAMPAIGN;
    }

    public void onRightClick()
    {
        campaignNumber = (campaignNumber + 1 + TOTAL_CAMPAIGN) % TOTAL_CAMPAIGN;
    }

    public void onAlertClick()
    {
        SampleHorazonUIManager.Instance.showOnePanel<HorazonAlertPanel>();
    }
}
