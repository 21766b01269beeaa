/*
 * Hosts the level-up sub-panels for hero rank up, hero star up and player level up, and picks one
 * by the UpType passed to Show. Initialize collects each child of AllSubPanels that has a
 * MultiUIPanelBase, keyed by its name, then initializes and hides them. RenewData hides them all
 * and shows the child whose name matches the enum value's text. Sub-panels read the hero back
 * through GetShowData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using Dorvimex.Game.Entity;

public class UI_LevelUpPopUp : MultiUIPopUpPanel
{
	#region Enum

	public enum UpType
	{
		HeroRankUp,
		HeroStarUp,
		PlayerLevelUp,
	}
	#endregion

	#region Property
	public static UI_LevelUpPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LevelUpPopUp>();
			}
			return m_instance;
		}
	}
	#endregion

	public GameObject AllSubPanels;
	private static UI_LevelUpPopUp m_instance;
	#region
	private UpType m_type;
	private Dictionary<string, MultiUIPanelBase> m_subPanelDict;
	private HeroDBEntity m_currentHero;
	#endregion

	#region Method


	public override void Initialize()
	{
		m_subPanelDict = new Dictionary<string, MultiUIPanelBase>();
		base.Initialize();

		if (AllSubPanels != null)
		{
			for (int i = 0; i < AllSubPanels.transform.childCount; i++)
			{
				GameObject go = AllSubPanels.transform.GetChild(i).gameObject;
				MultiUIPanelBase panel = go.GetComponent<MultiUIPanelBase>();
				if (panel != null)
				{
					// When two children share a name, only the first is kept; later ones are never
					// initialized or shown.
					if (!m_subPanelDict.ContainsKey(panel.name))
						m_subPanelDict.Add(panel.name, panel);
				}
			}
		}

        foreach (var Collection in m_subPanelDict)
        {
            MultiUIPanelBase panel = Collection.Value;
            panel.Initialize();
        }
		hideAllSubPanel();
	}
	void hideAllSubPanel()
	{
		foreach (var kv in m_subPanelDict)
		{
			MultiUIPanelBase panel = kv.Value;
			panel.Hide();
		}
	}
	public void Show(UpType type, HeroDBEntity hero)
	{
		m_type = type;
		m_currentHero = hero;
		Show();
	}
	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();
		switchSubPanelByType();
	}

	public void GetShowData(out HeroDBEntity hero)
	{
		hero = m_currentHero;
	}
	#endregion

	private void switchSubPanelByType()
	{
		hideAllSubPanel();
		// The enum name is the key, so UpType.HeroStarUp shows the child named "HeroStarUp". If no
		// child has that name, every sub-panel stays hidden.
		string type = m_type.ToString();

		if (m_subPanelDict.ContainsKey(type))
		{
			m_subPanelDict[type].Show();
		}
	}


	#region unity life
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public void CloseButton_OnClick()
	{
		Hide();
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	#endregion
}
