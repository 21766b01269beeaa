/*
 * Popup for editing the guild picture; it opens and closes through the base class, and a click on
 * the dark background closes it.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_GuildEditPicPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Singleton Declaration
    private static UI_GuildEditPicPopup m_instance;
    /// <summary>
    /// Falls back to the main UI manager when Awake has not run yet.
    /// </summary>
    public static UI_GuildEditPicPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildEditPicPopup>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation)
    {
        base.Show(playAnimation);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    

}
