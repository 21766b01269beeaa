/*
 * Shows the terms popup as a lazily found singleton. The caller picks whether it has buttons and
 * can pass accept and refuse callbacks. Accepting requires the text to be scrolled near its end:
 * the first press scrolls there, and a later press runs the accept callback and hides. Closing and
 * clicking the background both run the refuse callback, then hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;
using System;

public class UI_RegulationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    //--------------------Static Area--------------------

    /// <summary>
    /// Show之前要先決定彈出式視窗的屬性。
    /// 公用版本條款有按鈕版,也有不含按鈕版。
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// 有按鈕,第一次登入後第一次遊戲打開時用。
        /// </summary>
        HasButton,
        /// <summary>
        /// 不含按鈕,遊戲中打開使用。
        /// </summary>
        NoButton
    }

    //--------------------Component Area--------------------
    public ScrollRect ScrollView;
    public Button acceptButton;
    public Button refuseButton;

    //--------------------Private Variable Area--------------------
    static private UI_RegulationPopUp m_instance = null;

    private ShowType mShowType;
    private Action acceptCallBack;
    private Action refuseCallBack;
    //--------------------Public Method Area--------------------
    public static UI_RegulationPopUp Instance{
        get{
            if(m_instance == null)
            {
                // When Awake has not stored an instance yet, the panel is fetched from
                // UI_MainUIManager on first access.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RegulationPopUp>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 用法:UI_RegulationPopUp.Instance.Show(...)。
    /// </summary>
    /// <param name="showType">彈出式畫面的種類,有按鈕或無按鈕。</param>
    /// <param name="acceptCallBack">按按鈕按同意用。</param>
    /// <param name="refuseCallBack">按按鈕按拒絕用。</param>
    public void Show(ShowType showType, Action acceptCallBack = null, Action refuseCallBack = null)
    {
        mShowType = showType;
        this.acceptCallBack = acceptCallBack;
        this.refuseCallBack = refuseCallBack;

        // Only HasButton turns the buttons on. NoButton does not hide them, so they stay as a
        // previous show left them.
        if(showType == ShowType.HasButton)
        {
            acceptButton.gameObject.SetActive(true);
            refuseButton.gameObject.SetActive(true);
            acceptButton.interactable = true;
        }

        Show();
    }

    //--------------------Unity Function Area--------------------
    void Awake()
    {
        // Awake stores the singleton and OnDestroy clears it, so Instance never returns a
        // destroyed panel.
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Update()
    {
        
    }

    //--------------------Private Method Area--------------------
    protected override void OnHide()
    {
        base.OnHide();
        // Scrolling is stopped on hide.
        StopScrollView(ScrollView);
    }

    //--------------------Callback Method Area--------------------
    public void CloseButton_OnClick(){
        if(refuseCallBack != null)
        {
            refuseCallBack();
        }

        Hide();
    }

    public void AcceptButton_OnClick()
    {
        // 1 is the top and 0 the bottom. At 0.5 a press only jumps to the bottom; at 0.05, or
        // exactly 0.1, it accepts and hides.
        if (ScrollView.verticalNormalizedPosition > 0.1f)
        {
            ScrollView.verticalNormalizedPosition = 0;
        }
        else
        {
            if(acceptCallBack != null)
            {
                acceptCallBack();
            }

            Hide();
        }
    }

    public void BlackBackground_OnClick()
    {
        // Clicking the background is handled as a refusal, callback included.
        CloseButton_OnClick();
    }

}
