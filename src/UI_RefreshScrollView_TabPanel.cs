/*
 * Adds tab buttons on top of the scroll-view panel. Every TabButton among the TabButtons object's
 * children is collected by GameObject name during Initialize, and each one's click is routed to
 * the subclass's TabButton_OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>USER GUIDE:</para>
/// For Just ScrollView: Use <see cref="UI_RefreshScrollView_AbstractPanel{T}"/>.
/// For ScrollView with other PopUp Panels: Use <see cref="UI_RefreshScrollView_TabPanel{T}"/> combine with <see cref="MultiUIPopUpPanel"/>
/// </summary>
public abstract class UI_RefreshScrollView_TabPanel<T> : UI_RefreshScrollView_AbstractPanel<T>
{
	public TabSwitcher TabSwitcherInstance;
	public GameObject TabButtons;


	protected Dictionary<string, TabButton> m_tabButtonDict;


	public abstract void TabButton_OnClick(string switchName);

	public override void Initialize ()
	{
		// Created before base.Initialize and filled after it, so the button lookup exists
		// throughout initialisation.
		m_tabButtonDict = new Dictionary<string, TabButton>();

		base.Initialize ();

		setTabButtonDict ();

		if(m_tabButtonDict.Count > 0)
		{
			foreach(KeyValuePair<string, TabButton> kvp in m_tabButtonDict)
			{
				// Each button calls the same handler, which receives a string identifying the tab.
				kvp.Value.OnClickAction = new TabButton.OnClick<string>(TabButton_OnClick);
			}
		}
	}

	protected virtual void setTabButtonDict ()
	{
		if (TabButtons == null) 
		{
			return;
		}

		if (TabButtons.transform.childCount <= 0) 
		{
			return;
		}

		for(int i = 0; i < TabButtons.transform.childCount; i++)
		{
			GameObject tabButtonObj = TabButtons.transform.GetChild(i).gameObject;
			TabButton tabButton = tabButtonObj.GetComponent<TabButton>();

			// Children without a TabButton component are skipped. When names repeat, the first
			// child with that name wins.
			if(tabButton != null)
			{
				if(m_tabButtonDict.ContainsKey(tabButtonObj.name) == false)
				{
					m_tabButtonDict.Add(tabButtonObj.name, tabButton);
				}
			}
		}
	}

	public virtual void ActiveTabButton(int index)
	{
		// Does nothing when no TabSwitcher is assigned. Otherwise the index is passed through
		// unchanged.
		if (TabSwitcherInstance == null) {
			return;
		}

		TabSwitcherInstance.ActiveButton (index);
	}
}
