/*
 * Popup for one hero's awakening: Show records which hero it is for, and the unlock, level-up and
 * rank-up buttons each send a server request for that hero. Every successful request refreshes the
 * full and partial resource panels. The static Instance is set in Awake, or fetched from the main
 * UI manager when still null.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
public class UI_AwakenPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_AwakenPopUp m_instance;

    int heroId;
    public static UI_AwakenPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_AwakenPopUp>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// heroId is stored after the panel is shown, and the button requests read it.
    /// </summary>
    public void Show(int hero)
    {
        Show(true);
        heroId = hero;
    }

    /// <summary>
    /// A background click only refreshes the resource panel; it does not hide this popup.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        UI_ResourcesPanel.Instance.RenewData();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void onClickUnlock()
    {
        HeroAwaken_ClientRequest handler = new HeroAwaken_ClientRequest(heroId);
        handler.DoGOp_SendRequest(successAwaken);
    }

    public void successAwaken()
    {
        UI_ResourcesPanel.Instance.RenewData();
        UI_PartialResourcePanel.Instance.RenewData();
    }

    public void onClickLevelUp()
    {
        // Requests a single step of awaken level.
        AwakenLevelUp_ClientRequest handler = new AwakenLevelUp_ClientRequest(heroId, 1);
        handler.DoGOp_SendRequest(successAwaken);
    }

    public void onClickRankUp()
    {
        AwakenRankUp_ClientRequest handler = new AwakenRankUp_ClientRequest(heroId, 1);
        handler.DoGOp_SendRequest(successAwaken);
    }
}
