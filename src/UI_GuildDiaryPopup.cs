/*
 * Popup for the guild diary; opening it shows a not-implemented alert for 1.5 seconds and then
 * opens the popup anyway. A click on the dark background closes it.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
public class UI_GuildDiaryPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Singleton Declaration
    private static UI_GuildDiaryPopup m_instance;
    /// <summary>
    /// Set only by Awake, so it stays null until the popup object has awoken.
    /// </summary>
    public static UI_GuildDiaryPopup Instance { get { return m_instance; } }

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
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, "NotImplementFunction", 1.5f);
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
