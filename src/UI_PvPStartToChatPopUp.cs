/*
 * A PvP chat-start popup that only shows and hides. Its black background calls Hide, and
 * RenewData, which OnShow calls, does nothing. Instance is set in Awake and cleared in OnDestroy,
 * with no fallback lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PvPStartToChatPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{

    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PvPStartToChatPopUp Instance :some
    private static UI_PvPStartToChatPopUp m_instance;
    public static UI_PvPStartToChatPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #region UI_Panel original function override
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
    #endregion

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #region Life Cycle
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
