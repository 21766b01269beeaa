/*
 * Fills a row of hero slots from a list of heroes and shows the team's total fight power, worked
 * out against the local player's data and rounded to a whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class NewToolTip_SummitPVPHeroTeam : MonoBehaviour {
	public Text txtFightPower;
	public List<RealHeroObject> heroObjects = new List<RealHeroObject>();

	/// <summary>
	/// Slot i gets hero i, so heroObjects needs at least as many entries as heroList. Slots past
	/// the end of the list keep what they showed before.
	/// </summary>
	public void setHeroTeam(List<HeroDBEntity> heroList, bool isInverseSorting = false)
	{
		float fightPower = 0f;
		for (int i = 0; i < heroList.Count; i++)
		{
			heroObjects[i].setData(heroList[i]);
			fightPower += heroList[i].getFightPower(DataManager.Instance.GetPlayerData, false);
		}
		if (txtFightPower != null)
		{
			txtFightPower.text = fightPower.ToString("0");
		}
	}
}
