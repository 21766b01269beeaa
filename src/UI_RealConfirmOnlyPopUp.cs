/*
 * A one-button message popup: Show sets the title, content and button text plus an optional
 * callback. The confirm button and a click on the dark background both close it and run that
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_RealConfirmOnlyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// 單例
    /// </summary>
    private static UI_RealConfirmOnlyPopUp m_instance;
    public static UI_RealConfirmOnlyPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealConfirmOnlyPopUp>();
            }
            return m_instance;
        }
    }

    public Text txtTitle;
    public Text txtContent;

    public Text txtButtonConfirm;

    /// <summary>
    /// 按下確認鍵後執行的function
    /// </summary>
    public Action onConfirmClick;

    /// <summary>
    /// Canvas sorting order captured after the base Show and restored on close, so a temporary
    /// raise does not persist.
    /// </summary>
    int uiHeight;
    #region 開啟視窗
    /// <summary>
    /// 開啟此視窗
    /// (沒有按取消的方法!)
    /// </summary>
    /// <param name="title">title</param>
    /// <param name="content">文章本身</param>
    /// <param name="buttonText">button的文字</param>
    /// <param name="onConfirmClick">選項按鈕下後會做的事</param>
    public void Show(string title, string content, string buttonText, Action onConfirmClick = null)
    {
        txtTitle.text = title;
        txtContent.text = content;

        this.txtButtonConfirm.text = buttonText;

        this.onConfirmClick = onConfirmClick;
        base.Show();
        uiHeight = GetComponent<Canvas>().sortingOrder;
    }

    /// <summary>
    /// Raises the canvas to 32767, the largest 16-bit signed value. Call it after Show, because
    /// Show captures the order to restore and would otherwise capture the raised value.
    /// </summary>
    public void setTemporaryMaximumHeight()
    {
        GetComponent<Canvas>().sortingOrder = 32767;
    }
    #endregion 開啟視窗

    #region 選擇按鈕

    /// <summary>
    /// 點選黑背景所做的事情
    /// </summary>
    public void BlackBackground_OnClick()
    {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        Confirm_OnClick();
    }

    /// <summary>
    /// 按下確認按鈕後會做的事情
    /// </summary>
    public void Confirm_OnClick()
    {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        Hide();
        // Runs after Hide; with no callback the popup only closes.
        if (onConfirmClick != null)
        {
            onConfirmClick.Invoke();
        }
    }

    #endregion 選擇按鈕

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
