using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shortcut menu. Its open state, m_isExtend, is saved in the config and restored from it.
/// </summary>
public class UI_ExtendPanel : MultiUIPanelBase
{
    private static UI_ExtendPanel m_instance;
    public static UI_ExtendPanel Instance {
        get {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtendPanel>();
            return m_instance;
        }
    }
    public bool IsExtend {
        get {
            return m_isExtend;
        }
    }

    public Animator ExtendButtonAnimator;
    public GameObject BlackBackground;
    public GameObject extendButtonClose;
    public GameObject extendButtonOpen;
    private bool m_isExtend;

    private void Awake() {
        m_instance = this;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    void Start() {
	    
	}

	void Update() {
	    
    }

    #region Serialize
    /// <summary>
    /// The parameter order must match the Parameter enum, with the open state at index 0.
    /// </summary>
    public UIWidgetConfig CreateConfig(bool isExtend) {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(isExtend);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config) {
        base.OnLoadConfig(config);

        // An empty parameter list leaves the current open state and buttons unchanged.
        if (config.paramList.Count > 0) {
            m_isExtend = config.GetParamter<bool>((int)Parameter.bool_IsExtend);
            ShowExtendPanel(m_isExtend);
            extendButtonClose.SetActive(!m_isExtend);
            extendButtonOpen.SetActive(m_isExtend);
        }
    }

    /// <summary>
    /// The open state is appended after the base parameters but read back at index 0, so the base
    /// must add no parameters before it.
    /// </summary>
    public override UIWidgetConfig SaveConfig() {
        var config = base.SaveConfig();
        config.paramList.Add(m_isExtend);
        return config;
    }
    #endregion Serialize

    public void ShowExtendPanel(bool isShow) {
        if (ExtendButtonAnimator == null || ExtendButtonAnimator == null) {
            return;
        }

        if (isShow) {
            ExtendButtonAnimator.Play("OpenState");
            // The dark background is shown only when the menu is opened away from the home page.
            if (!IsInMainPage()) {
                ActiveBlackBackground(true);
            }
            else {
                ActiveBlackBackground(false);
            }
        }
        else {
            ExtendButtonAnimator.Play("CloseState");
            ActiveBlackBackground(false);
        }
    }

    public bool IsInMainPage() {
        if (UI_MainUIManager.Instance.CurrentPanel == PanelName.MainPage) {
            return true;
        }

        return false;
    }

    public void ActiveBlackBackground(bool isActive) {
        if (BlackBackground == null || BlackBackground == null) {
            return;
        }

        if (isActive) {
            if (!BlackBackground.activeSelf) {
                BlackBackground.SetActive(true);
            }
        }
        else {
            if (BlackBackground.activeSelf) {
                BlackBackground.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True only for the hero list, item list and scrap combine panels.
    /// </summary>
    public bool CheckIfExtendPanelFunction() {
        bool ret = false;

        PanelName currentPanel = UI_MainUIManager.Instance.CurrentPanel;

        switch (currentPanel) {
            case PanelName.HeroList:
                ret = true;
                break;
            case PanelName.ItemList:
                ret = true;
                break;
            case PanelName.ScrapCombine:
                ret = true;
                break;
            default:
                ret = false;
                break;
        }

        return ret;
    }

    public void HeroList_OnClick() {
        var isInMainPage = IsInMainPage();
        if (!isInMainPage) {
            //To main page from other page while the extend button is opening.
            m_isExtend = false;
        }

        var isExtendPanelFunction = CheckIfExtendPanelFunction();
        if (isExtendPanelFunction) {
            //Go to other page from extend function panel, so we don't need to show the extend button until main page.
            UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, false);
        }
        else {
            //Button function needed from other page to other page by extend button should be only available in main page.
            //Otherwise Extend button is hidden...
            UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, true);
        }
    }

    public void ItemList_OnClick() {
        var isInMainPage = IsInMainPage();
        if (!isInMainPage) {
            //To main page from other page while the extend button is opening.
            m_isExtend = false;
        }

        var isExtendPanelFunction = CheckIfExtendPanelFunction();
        if (isExtendPanelFunction) {
            UI_MainUIManager.Instance.switchPanels(PanelName.ItemList, false);
        }
        else {
            //Button function needed from other page to other page by extend button should be only available in main page.
            //Otherwise Extend button is hidden...
            UI_MainUIManager.Instance.switchPanels(PanelName.ItemList, true);
        }
    }

    public void ScrapCombine_OnClick() {
        var isInMainPage = IsInMainPage();
        if (!isInMainPage) {
            //To main page from other page while the extend button is opening.
            m_isExtend = false;
        }

        var isExtendPanelFunction = CheckIfExtendPanelFunction();
        if (isExtendPanelFunction) {
            UI_MainUIManager.Instance.switchPanels(PanelName.ScrapCombine, false);
        }
        else {
            //Button function needed from other page to other page by extend button should be only available in main page.
            //Otherwise Extend button is hidden...
            UI_MainUIManager.Instance.switchPanels(PanelName.ScrapCombine, true);
        }
    }

    public void Achievement_OnClick() {
        var isInMainPage = IsInMainPage();
        if (!isInMainPage) {
            //To main page from other page while the extend button is opening.
            m_isExtend = false;
        }

        var isExtendPanelFunction = CheckIfExtendPanelFunction();

        UI_NewAchievementPopup.Instance.Show(true);
    }

    public void DailyBonus_OnClick() {
        var isInMainPage = IsInMainPage();
        if (!isInMainPage) {
            //To main page from other page while the extend button is opening.
            m_isExtend = false;
        }

        var isExtendPanelFunction = CheckIfExtendPanelFunction();

        UI_NewDailyPopup.Instance.Show(true);
    }

    /// <summary>
    /// Each branch sets one trigger and resets the other, so a leftover opposite trigger cannot
    /// fire later.
    /// </summary>
    public void ExtendButton_OnClick() {
        if (!m_isExtend) {
            //inverse trigger
            if (ExtendButtonAnimator != null) {
                ExtendButtonAnimator.SetTrigger("Open");
                ExtendButtonAnimator.ResetTrigger("Close");
            }

            m_isExtend = true;

            // The background is changed only away from the home page. On the home page it is kept
            // off elsewhere.
            if (!IsInMainPage()) {
                ActiveBlackBackground(true);
            }
        }
        else {
            if (ExtendButtonAnimator != null) {
                ExtendButtonAnimator.SetTrigger("Close");
                ExtendButtonAnimator.ResetTrigger("Open");
            }

            m_isExtend = false;

            if (!IsInMainPage()) {
                ActiveBlackBackground(false);
            }
        }

        // Exactly one of the two button objects is shown, matching m_isExtend.
        extendButtonClose.SetActive(!m_isExtend);
        extendButtonOpen.SetActive(m_isExtend);
    }

    #region Enum
    private enum Parameter {
        bool_IsExtend = 0,
    }
    #endregion Enum
}
