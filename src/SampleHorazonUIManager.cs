using UnityEngine;

/// <summary>
/// The sample UI manager of the Horazon screens. On Start it registers and hides every panel under
/// it, then shows Main. Each Sample_PanelName shows its panel with the right bar, and every screen
/// but Main also shows the go-back panel. HintCampaign opens the campaign panel at a given number.
/// </summary>
public class SampleHorazonUIManager : Sample_MultiUIManager
{
    private static SampleHorazonUIManager _instance;
    public static SampleHorazonUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Start()
    {
        foreach (Sample_MultiUIPanelBase panel in GetComponentsInChildren<Sample_MultiUIPanelBase>(true))
        {
            panel.UIManagerInstance = this;
            registerPanel(panel);
            panel.Initialize();
        }
        switchPanels(Sample_PanelName.Main, false);
    }

    public override void switchPanels(Sample_PanelName panel, bool storeToStack = false)
    {
        switchPanels(createSceneConfig(panel, 0), storeToStack);
    }

    public void switchPanels(Sample_PanelName panel, int number, bool storeToStack)
    {
        switchPanels(createSceneConfig(panel, number), storeToStack);
    }

    private Sample_UISceneConfig createSceneConfig(Sample_PanelName panel, int number)
    {
        Sample_UISceneConfig config = new Sample_UISceneConfig();
        config.currentPanel = panel;
        switch (panel)
        {
            case Sample_PanelName.Main:
                config.addWidgetConfig(new Sample_UIWidgetConfig(typeof(HorazonMainPanel)));
                break;
            case Sample_PanelName.Hero:
                config.addWidgetConfig(new Sample_UIWidgetConfig(typeof(HorazonHeroPanel), number));
                break;
            case Sample_PanelName.Campaign:
            case Sample_PanelName.HintCampaign:
                config.addWidgetConfig(new Sample_UIWidgetConfig(typeof(HorazonCampaignPanel), number));
                break;
            case Sample_PanelName.Item:
                config.addWidgetConfig(new Sample_UIWidgetConfig(typeof(HorazonItemPanel)));
                break;
        }
        config.addWidgetConfig(keepRightBarConfig());
        if (panel != Sample_PanelName.Main)
        {
            config.addWidgetConfig(new Sample_UIWidgetConfig(typeof(HorazonGoBackPanel)));
        }
        return config;
    }

    /// <summary>
    /// The right bar keeps its expanded state across screens.
    /// </summary>
    private Sample_UIWidgetConfig keepRightBarConfig()
    {
        if (panelTable.ContainsKey(typeof(HorazonRightBarPanel)))
        {
            return panelTable[typeof(HorazonRightBarPanel)].LoadConfig();
        }
        return new Sample_UIWidgetConfig(typeof(HorazonRightBarPanel));
    }
}
