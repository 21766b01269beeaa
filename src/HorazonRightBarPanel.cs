/*
 * Side bar with a toggle that shows or hides an expand area, keeps its expanded state in scene
 * configs, and offers buttons that switch to the hero or item screens. A back-stack entry is
 * pushed only when leaving a screen other than hero or item, so moving between those two does not
 * pile up history.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorazonRightBarPanel : Sample_MultiUIPanelBase
{
    private bool _isExpand;
    /// <summary>
    /// Only a real change runs expandBar or shrinkBar, so setting the same value twice leaves the
    /// visuals untouched.
    /// </summary>
    public bool isExpand
    {
        get
        {
            return _isExpand;
        }
        set
        {
            if (!_isExpand && value)
            {
                expandBar();
            }
            else if (_isExpand && !value)
            {
                shrinkBar();
            }
            _isExpand = value;
        }
    }

    public Button btnExpand;
    public Text txtExpandButton;
    public Image imgExpandArea;

    public override void Initialize()
    {
        base.Initialize();
        // The setter does nothing going from false to false, so shrinkBar is called directly to
        // put the visuals in the collapsed state.
        shrinkBar();
        isExpand = false;
    }

    protected override void OnShow()
    {
    }

    public override void SaveConfig(Sample_UIWidgetConfig config)
    {
        base.SaveConfig(config);
        try
        {
            isExpand = (bool)config.paramList[0];
        }
        catch (System.Exception)
        {
            isExpand = false;
        }
    }

    public override Sample_UIWidgetConfig LoadConfig()
    {
        Sample_UIWidgetConfig config = base.LoadConfig();
        config.paramList.Add(isExpand);
        return config;
    }

    public void expandBar()
    {
        imgExpandArea.gameObject.SetActive(true);
        txtExpandButton.text = "-";
    }

    public void shrinkBar()
    {
        imgExpandArea.gameObject.SetActive(false);
        txtExpandButton.text = "+";
    }

    public void onBtnExpandClick()
    {
        isExpand = !isExpand;
    }

    public bool isRightBarFunction(Sample_PanelName sceneName)
    {
        if (sceneName == Sample_PanelName.Hero || sceneName == Sample_PanelName.Item)
        {
            return false;
        }
        return true;
    }

    public void onBtnHeroClick()
    {
        // Collapsing before the switch means a pushed snapshot records the bar collapsed; from the
        // main screen the bar keeps its state.
        if (SampleHorazonUIManager.Instance.currentPanel != Sample_PanelName.Main)
        {
            isExpand = false;
        }
        SampleHorazonUIManager.Instance.switchPanels(Sample_PanelName.Hero, isRightBarFunction(UIManagerInstance.currentPanel));
    }

    public void onBtnItemClick()
    {
        if (SampleHorazonUIManager.Instance.currentPanel != Sample_PanelName.Main)
        {
            isExpand = false;
        }
        SampleHorazonUIManager.Instance.switchPanels(Sample_PanelName.Item, isRightBarFunction(UIManagerInstance.currentPanel));
    }

    void Update()
    {
    }
}
