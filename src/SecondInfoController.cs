/*
 * Binds a list of battle units to a fixed list of status cards by index and refreshes each bound
 * card every frame from Update. init must run first to set the unit list; cards with no unit are
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecondInfoController : MonoBehaviour
{

	[SerializeField]
	public
	List<SecondInfoArea> m_infoAreas = new List<SecondInfoArea> ();

	/// <summary>
	/// A separate copy of the units passed to init, so later changes to the caller's list do not
	/// reach the cards.
	/// </summary>
	List<BattleUnitController> targetUnits = new List<BattleUnitController>();

	//mostly for PVP
	bool hideIfNull = false;

	public void init (List<BattleUnitController> inputUnits, List<string> playerNameList = null, bool hideIfNull = false)
	{
		this.hideIfNull = hideIfNull;
		this.targetUnits.Clear ();
		foreach (BattleUnitController hero in inputUnits) {
			this.targetUnits.Add (hero);
		}

		for (int i = 0; i < m_infoAreas.Count; i++) {
			if(i < inputUnits.Count){
				BattleUnitController hero = inputUnits [i];
				if (playerNameList != null && i < playerNameList.Count)
					m_infoAreas [i].init (hero, playerNameList [i]);
				else
					m_infoAreas [i].init (hero);
			}
		}
	}

	public void SetEnergyCountByIndex(int index, int count){
		m_infoAreas[index].SetEnergyCount(count);
	}

	public void SetAllEnergyCount(int count) {
		for(int i=0; i<m_infoAreas.Count; i++){
			m_infoAreas[i].SetEnergyCount(count);
		}
	}

	void Update ()
	{
		for (int i = 0; i < m_infoAreas.Count; i++) {

			if(i < targetUnits.Count){
				BattleUnitController hero = targetUnits[i];
				if (hero == null) {
					// Unity's == also treats destroyed objects as null; such a unit's card is
					// hidden only when hideIfNull was set, and otherwise keeps its last state.
					if (m_infoAreas [i].gameObject.activeSelf && hideIfNull) {
						m_infoAreas [i].gameObject.SetActive (false);
					}
				} else {
					if (!m_infoAreas [i].gameObject.activeSelf) {
						m_infoAreas [i].gameObject.SetActive (true);
					}
					m_infoAreas [i].UpdateWithData (hero);
				}
			}else{
				if (m_infoAreas [i].gameObject.activeSelf) {
					m_infoAreas [i].gameObject.SetActive (false);
				}
			}
		
		}
	}
}
