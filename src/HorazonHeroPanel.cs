/*
 * Panel that shows a hero index from 0 to 4, steps it with wrap-around buttons and stores it as
 * the first config parameter so going back restores it. It can open the alert panel, or switch to
 * the campaign hint screen, passing the current hero number and pushing the scene onto the back
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorazonHeroPanel : Sample_MultiUIPanelBase
{
    private static readonly int TOTAL_HERO = 5;
    private int _heroNumber;
    public int heroNumber 
    { 
        get 
        { 
            return _heroNumber;
        } 
        set 
        {
            _heroNumber = value;
            txtNumber.text = _heroNumber.ToString();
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
            heroNumber = (int)config.paramList[0];
        }
        catch (System.Exception)
        {
            heroNumber = 0;
        }
    }

    public override Sample_UIWidgetConfig LoadConfig()
    {
        Sample_UIWidgetConfig config = base.LoadConfig();
        config.paramList.Add(heroNumber);
        return config;
    }

    public void onLeftClick()
    {
        // From 0 this gives (0 - 1 + 5) % 5 = 4, so the index wraps to the last hero.
        heroNumber = (heroNumber - 1 + TOTAL_HERO) % TOTAL_HERO;
    }

    public void onRightClick()
    {
        heroNumber = (heroNumber + 1 + TOTAL_HERO) % TOTAL_HERO;
    }

    public void onAlertClick()
    {
        SampleHorazonUIManager.Instance.showOnePanel<HorazonAlertPanel>();
    }

    public void onCampaignClick()
    {
        SampleHorazonUIManager.Instance.switchPanels(Sample_PanelName.HintCampaign, heroNumber, true);
    }

}
