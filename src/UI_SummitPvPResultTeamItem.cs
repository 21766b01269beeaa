/*
 * Shows one result row per sub-battle. init takes the battle index, shows heroes 3 times that
 * index up to the two after it from the attacker's team, and marks the row Win, Lose or "--" from
 * isAttackerSingleFightWin. The detail button opens the analysis popup for this row's battle,
 * using the fight data held by the win popup.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using InGame;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;

public class UI_SummitPvPResultTeamItem : MonoBehaviour {

    int index;
    SummitPVPFightData m_summitFightdata;

    public List<RealHeroObject> heroObject;

    public Text victoryText;

    public GameObject detailButton;
    public GameObject crown;

    public void init(SummitPVPFightData fightData, int battleIndex){

        index = battleIndex;
        m_summitFightdata = fightData;

        List<HeroDBEntity> teamHeroes = new List<HeroDBEntity>();

        // Battle index 1 takes heroes 3, 4 and 5, so the team list must hold at least 3 × (index +
        // 1) heroes.
        for (int i = 0 + battleIndex * 3; i < 3 + battleIndex * 3; i++) {
            teamHeroes.Add(fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData)[i]);
        }

        // Fills the hero views from teamHeroes, which always holds three, so heroObject can have
        // at most three entries.
        for (int i = 0; i < heroObject.Count; i++ ){
            heroObject[i].setData(teamHeroes[i]);
        }

        // Battles without a recorded result show "--" with the detail button and crown hidden.
        if (battleIndex < fightData.isAttackerSingleFightWin.Count)
        {
            if (fightData.isAttackerSingleFightWin[battleIndex])
            {
                victoryText.text = "Win";
                detailButton.SetActive(true);
                crown.SetActive(true);
            }
            else
            {
                victoryText.text = "Lose";
                crown.SetActive(false);
            }
        }
        else
        {
            victoryText.text = "--";
            detailButton.SetActive(false);
            crown.SetActive(false);
        }

    }

    public void onClickDetail() {
        // Passes the win popup's fight data, not this row's stored copy, together with the
        // SummitPVP mode and this row's battle index.
        UI_AnalysisPopUp.Instance.setData(UI_SummitPVPResultWinPopup.Instance.m_fightData, BattleContorller.GameMode.SummitPVP, index, true);
        UI_AnalysisPopUp.Instance.Show();
        
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
