/*
 * A popup that plays the level-up animation and shows its content again on each OnShow.
 * UI_PlayerLevelUpPopUp.Show opens it. Clicking the black background hides it with Hide(true).
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PlayerLevelUpAnimationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PlayerLevelUpAnimationPopUp Instance :some
    private static UI_PlayerLevelUpAnimationPopUp m_instance;
    public static UI_PlayerLevelUpAnimationPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                // If Awake has not yet set the instance, the getter asks UI_MainUIManager for one
                // and caches the result.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerLevelUpAnimationPopUp>();
            }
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

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        //先用殘暴的方法關掉
        //但介面關閉後，其實都還是會呼叫一個這函數
        base.OnHide();
    }
    #endregion

    public void BlackBackground_OnClick()
    {
        // Passes true to the base Hide, unlike the other popups, which call it with no argument.
        Hide(true);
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
