/*
 * Shows a raid boss result: setData writes the boss level, the damage and a title chosen by result
 * state, and stores the fight data. A pointer press opens the win or lose panel unless the popup
 * returns to main, then hides it without animation. Clicking the black background hides it with
 * animation.
 */
using UnityEngine;
using Dorvimex;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_RaidBossResult : MultiUIPopUpPanel, IPointerDownHandler, IBlackGroundOnClick
{
    public Text level, damage, title;

    private bool returnToMain;

    private Dorvimex.Game.IngameData.NormalFightData fightData;

    /// <summary>
    /// setData must run first, because fightData is read here.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (returnToMain)
        {
        }
        else { 
            if (fightData.isWin)
            {
                UI_NewBattleResultWin.Instance.showHeroData();
            }
            else
            {
                UI_BattleResultLose.Instance.Show(true);
            }
        }
        Hide(false);
    }

    private static UI_RaidBossResult m_instance;


    public static UI_RaidBossResult Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossResult>();
            }

            return m_instance;
        }
    }
  
    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {

        base.Initialize();
    }

    protected override void OnHide()
    {

        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void setData(Dorvimex.Game.IngameData.NormalFightData data, bool returnToMain)
    {
        level.text = data.raidBoss.level.ToString();
        damage.text = data.currentRaidDamage.ToString();

        // Lose and TimeUp have their own titles; every other state uses the win title.
        if (data.resultState == Dorvimex.Game.Utilities.BattleResultState.Lose)
        {
            title.text = PanelContentExcelManager.GetContentText("RaidBoss_Lose");
        }
        else if (data.resultState == Dorvimex.Game.Utilities.BattleResultState.TimeUp)
        {
            title.text = PanelContentExcelManager.GetContentText("RaidBoss_TimeUp");
        }
        else
        {
            title.text = PanelContentExcelManager.GetContentText("RaidBoss_Win");
        }

        fightData = data;
        this.returnToMain = returnToMain;
        // When returning to main, the show animation starts at once; otherwise playAnimation must
        // trigger it.
        if (returnToMain)
        {
            container.GetComponent<Animator>().SetTrigger("Show");
        }
    }


    public void playAnimation()
    {
        container.GetComponent<Animator>().SetTrigger("Show");
    }
}
