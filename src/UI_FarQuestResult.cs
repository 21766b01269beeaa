/*
 * Opens the far-quest result popup and applies the quest outcome at the same moment. Show builds a
 * FinishFarQuestGOP from the fight data, executes it against the player's data, then refreshes the
 * campaign episode panel under "FarQuest". There is no Awake, so the singleton cache is filled
 * only through UI_MainUIManager, and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_FarquestResult : MultiUIPopUpPanel, IPointerDownHandler, IBlackGroundOnClick
{
    #region Methods
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
    }

    #endregion


    #region PrivateVariables

    static UI_FarquestResult m_instance;

    #endregion

    #region Properties

    public static UI_FarquestResult Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FarquestResult>();
            }
            return m_instance;
        }
    }

    #endregion

    #region UnityFunctions
    private void OnDestroy()
    {
        m_instance = null;
    }

    #endregion

    #region PublicFunctions

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void Show(Dorvimex.Game.IngameData.FarQuestFightData m_farQuestFightData ,bool playAnimation = true)
    {
        // The base show runs first, so the panel is opening before the result is applied and the
        // campaign panel is refreshed.
        base.Show(playAnimation);
        var response = new FinishFarQuestGOP(m_farQuestFightData);
        response.execute(DataManager.Instance.GetPlayerData);
        // The campaign panel is refreshed after the result is executed, so it reads the player
        // data the result has just updated.
        UI_CampaignEpisodePanel.Instance.refreshData("FarQuest");
    }

    public override void Hide(bool playAnimation = false)
    {
        base.Hide(playAnimation);
    }

    #endregion

    public override void Initialize()
    {
    }
}
