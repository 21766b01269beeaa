/*
 * A panel that hosts tab sub-panels. Initialize maps each TabSwitcher button by its index and each
 * child of TabSubPanels by its GameObject name. It then wires every button's click to SwitchPanel,
 * initializes every sub-panel and hides them all. Switching hides every sub-panel and shows the
 * one named by the tab, remembering it as current.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MultiUITabPanel : MultiUIPanelBase {

	public GameObject TabSubPanels;
	public TabSwitcher TabSwitcherInstance;
	public int DefaultActiveToggleIndex;
	
	/// <summary>
	/// Keyed by each button's index in TabSwitcherInstance.ButtonList.
	/// </summary>
	protected Dictionary<int, TabButton> m_tabButtonDict;
	
	/// <summary>
	/// Keyed by the sub-panel GameObject's name, which is the string SwitchPanel receives from a
	/// tab click; the first child with a given name wins.
	/// </summary>
	protected Dictionary<string, MultiUIPanelBase> m_tabPanelDict;
	/// <summary>
	/// Set by SwitchPanel and cleared in OnHide, so it is null until a tab is first shown.
	/// </summary>
	protected MultiUIPanelBase m_currentSubPanel;
	
	void Awake() {
	}
	
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	/// <summary>
	/// Clearing the current sub-panel means the next SwitchPanel shows its tab again, even the tab
	/// that was last shown.
	/// </summary>
	protected override void OnHide()
	{
		base.OnHide();
		this.m_currentSubPanel = null;
	}
	
	public override void Initialize()
	{
		this.m_tabPanelDict = new Dictionary<string, MultiUIPanelBase>();
		this.m_tabButtonDict = new Dictionary<int, TabButton >();
		
		base.Initialize();
		
		if(this.m_tabButtonDict.Count > 0) {
			this.m_tabButtonDict.Clear();
		}	

		if(this.TabSwitcherInstance != null) {
			List<TabButton> buttons = this.TabSwitcherInstance.ButtonList;
			for(int i = 0; i < buttons.Count; i++) {
				TabButton button = buttons[i];
				if(!this.m_tabButtonDict.ContainsKey(i)) {
					this.m_tabButtonDict.Add(i,button);
				}
			}
		}
		
		foreach(KeyValuePair<int , TabButton> pair in this.m_tabButtonDict){
			// Each button's click passes a tab name on through SubPanelButton_OnClick.
			pair.Value.OnClickAction = new TabButton.OnClick<string>(this.SubPanelButton_OnClick);
		}
		
		if(this.TabSubPanels != null || this.TabSubPanels != null) {
			for(int i = 0; i < TabSubPanels.transform.childCount; i++) {
				GameObject panelGameObject = TabSubPanels.transform.GetChild(i).gameObject;
				MultiUIPanelBase panelBase = panelGameObject.GetComponent<MultiUIPanelBase>();
				if(panelBase != null || panelBase != null) {
					if(!m_tabPanelDict.ContainsKey(panelGameObject.name)) {
						m_tabPanelDict.Add(panelGameObject.name, panelBase);
					}
				}
			}	
		}
		
		foreach(MultiUIPanelBase panel in this.m_tabPanelDict.Values)
		{
			if( panel != null || panel != null)
			{
				panel.Initialize();
			}
		}	
		
		this.HideAllSubPanel();
	}
	
	public void SubPanelButton_OnClick(string tabName)
	{
		this.SwitchPanel(tabName);	
	}
	
	public virtual void SwitchPanel(string tabName)
	{
		// A name with no matching sub-panel, or the name of the one already current, leaves
		// everything unchanged.
		if(this.m_tabPanelDict.ContainsKey(tabName) && this.m_tabPanelDict[tabName] != this.m_currentSubPanel)
		{
			this.HideAllSubPanel();
			this.m_tabPanelDict[tabName].Show();
			this.m_currentSubPanel = this.m_tabPanelDict[tabName];
		}
	}
	
	/// <summary>
	/// An index at or past the button count turns every button off and none on.
	/// </summary>
	public void TabButton_SetOn(int index)
	{
		if(this.TabSwitcherInstance == null) {
			return;
		}
		
		this.TabButton_AllSetOff();

		if (index < this.TabSwitcherInstance.ButtonList.Count)
		{
			this.TabSwitcherInstance.ButtonList[index].ChangeToActive();
		}
	}
	
	public void TabButton_AllSetOff()
	{
		if (this.TabSwitcherInstance == null)
		{
			return;
		}
		
		List<TabButton> buttonList = this.TabSwitcherInstance.ButtonList;
		if(buttonList.Count > 0){
			for(int i=0 ; i < buttonList.Count ; i++) {
				buttonList[i].ChangeToInActive();
			}
		}	
	}	

	/// <summary>
	/// Needs Initialize to have run, since the dictionary is created there. Hide is called with
	/// animation, so sub-panels with an Animator keep their container active while the Hide trigger
	/// plays.
	/// </summary>
	public void HideAllSubPanel()
	{
		foreach(MultiUIPanelBase panel in this.m_tabPanelDict.Values)
		{
			if(panel != null)
			{
				panel.Hide();
			}
		}		
	}

}
