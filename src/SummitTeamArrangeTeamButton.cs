/*
 * Button for one summit team. It shows the team name from the Summit_X_Team template and how many
 * slots are filled out of HEROES_PER_TEAM, and a click hands the button to a registered callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Utilities;

public class SummitTeamArrangeTeamButton : MonoBehaviour {
	public int teamIndex;
	public Text txtTeamName;
	public Text txtHeroesCount;
	Action<SummitTeamArrangeTeamButton> callback;

	public void setCallback(Action<SummitTeamArrangeTeamButton> callback)
	{
		this.callback = callback;
	}

	public void setData(int teamIndex, int teamCount)
	{
		this.teamIndex = teamIndex;
		string templateText = PanelContentExcelManager.GetContentText("Summit_X_Team");
		txtTeamName.text = string.Format(templateText, teamIndex);
		// Example: 2 heroes with HEROES_PER_TEAM of 3 shows 2/3.
		txtHeroesCount.text = teamCount + "/" + GameDefinitions.Instance.HEROES_PER_TEAM;
	}

	public void onClick() {
		if (callback != null) {
			callback.Invoke(this);
		}
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
