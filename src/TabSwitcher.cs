using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps at most one TabButton in ButtonList active at a time.
/// </summary>
public class TabSwitcher : MonoBehaviour {

	public List<TabButton> ButtonList = new List<TabButton>();

	// Use this for initialization
	void Awake() {
	
	}
	
	void Start () {
		initialize ();
	}
	void Update () {
	
	}


	private void initialize()
	{
		
	}

	// Execute click action
	public void ActiveButton(int index)
	{
		// An index out of range is ignored and leaves every tab as it was.
		if (index >= 0 && index < ButtonList.Count) {
			InActiveAllButton ();
			ButtonList [index].ChangeToActive ();
		}
	}
		


	// InActive all button switch without putting button selected. 
	public void InActiveAllButton()
	{
		if (ButtonList.Count <= 0) {
			return;
		}

		for (int i = 0; i < ButtonList.Count; i++) {
			// Null entries in the list are skipped.
			TabButton button = ButtonList [i] as TabButton;
			if (button != null) {
				button.ChangeToInActive ();
			}
		}
	}

}
