/*
 * Activates the tutorial controller at the given index and runs its Init; out-of-range indices are
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTutorialUIManager : MonoBehaviour {

	public List<BattleTutorialController> tutorialList;

	public void OpenTutorialUI(int index)
	{
		if(tutorialList.Count>index)
		{
			tutorialList[index].gameObject.SetActive(true);
			tutorialList[index].Init();
		}
	}
}
