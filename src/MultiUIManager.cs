/*
 * Switches the UI between named panels by comparing widget configurations. saveSceneConfig
 * snapshots every registered panel that is showing. switchPanels compares that snapshot with a
 * target config by widget name: it hides widgets found only in the current snapshot, shows widgets
 * found only in the target, and reloads config into widgets found in both. A panel is looked up
 * through the config's own Panel reference, then the per-type registry filled by registerPanel,
 * then UI_MainUIManager.tryGetInstance. When a switch is made with storeToStack set, the state
 * being left is pushed onto a stack, and GoBackPreviousConfig can return to it later.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MultiUIManager : MonoBehaviour
{

	public PanelName CurrentPanel;

	/// <summary>
	/// Holds at most one panel per concrete runtime type, so registering a second panel of the same
	/// type replaces the first.
	/// </summary>
	protected Dictionary<Type, MultiUIPanelBase> m_typePanelTable = new Dictionary<Type, MultiUIPanelBase>();

	/// <summary>
	/// Snapshots pushed by switchPanels when storeToStack is true, then popped by
	/// GoBackPreviousConfig or dropped by DeleteLastConfigStack.
	/// </summary>
	protected Stack<UISceneConfig> m_configStack = new Stack<UISceneConfig>();

	/// <summary>
	/// Registered panels whose m_isShow is false are left out, so restoring the snapshot brings
	/// back only what was visible; the current panel name is recorded with it.
	/// </summary>
	public virtual UISceneConfig saveSceneConfig()
	{
		UISceneConfig sceneConfig = new UISceneConfig();
		sceneConfig.currentPanel = CurrentPanel;
		foreach (KeyValuePair<Type, MultiUIPanelBase> pair in m_typePanelTable)
		{
			if (pair.Value.m_isShow)
			{
				sceneConfig.addWidgetConfig(pair.Value.SaveConfig());
			}
		}
		return sceneConfig;
	}

	/// <summary>
	/// Only the panel name is set here and no widget configs are added, so every widget now showing
	/// is sorted into the hide list by the overload below.
	/// </summary>
	public virtual void switchPanels(PanelName panel, bool storeToStack = false)
	{
		UISceneConfig sceneConfig = new UISceneConfig();
		sceneConfig.currentPanel = panel;
		switchPanels(sceneConfig, storeToStack);
	}

	public virtual void switchPanels(UISceneConfig configs, bool storeToStack = false)
	{
        GoogleAnalyticsV4.instance.LogScreen(configs.currentPanel.ToString(), DataManager.Instance.GetDimensionDic());
        // The snapshot is taken before CurrentPanel changes, so the pushed copy lets
        // GoBackPreviousConfig restore the panel and widgets that were on screen.
        UISceneConfig nowConfig = saveSceneConfig();
		if (storeToStack)
		{
			this.m_configStack.Push(nowConfig);
		}
		CurrentPanel = configs.currentPanel;


        // 在 Main Page 不要顯示聊天小頭像
        if (FloatingChatIconController.Instance != null)
            FloatingChatIconController.Instance.SetActive(CurrentPanel != PanelName.MainPage);


		// allSameNames records every name already sorted, so no name lands in two lists. Example:
		// current {A, B} and target {B, C} give onlyNowNames {B} (reloaded), onlyGoalNames {A}
		// (hidden) and needAddNames {C} (shown).
		HashSet<string> allSameNames = new HashSet<string>();
		HashSet<string> onlyNowNames = new HashSet<string>();
		HashSet<string> onlyGoalNames = new HashSet<string>();
		HashSet<string> needAddNames = new HashSet<string>();
		foreach (KeyValuePair<string, UIWidgetConfig> pair in nowConfig.m_widgetConfigsStringDict)
		{
			if (configs.m_widgetConfigsStringDict.ContainsKey(pair.Key))
			{
				if (!allSameNames.Contains(pair.Key))
				{
					allSameNames.Add(pair.Key);
					onlyNowNames.Add(pair.Key);
				}
			}
			else
			{
				if (!allSameNames.Contains(pair.Key))
				{
					allSameNames.Add(pair.Key);
					onlyGoalNames.Add(pair.Key);					
				}
			}
		}
		foreach (KeyValuePair<string, UIWidgetConfig> pair in nowConfig.m_widgetConfigsStringDict)
		{
			if (configs.m_widgetConfigsStringDict.ContainsKey(pair.Key))
			{
				if (!allSameNames.Contains(pair.Key))
				{
					allSameNames.Add(pair.Key);
					onlyNowNames.Add(pair.Key);
				}
			}
			else
			{
				if (!allSameNames.Contains(pair.Key))
				{
					allSameNames.Add(pair.Key);
					onlyGoalNames.Add(pair.Key);
				}
			}
		}

		// Names held only by the target are the widgets to open.
		foreach (KeyValuePair<string, UIWidgetConfig> pair in configs.m_widgetConfigsStringDict)
		{
			if (!nowConfig.m_widgetConfigsStringDict.ContainsKey(pair.Key) && !allSameNames.Contains(pair.Key))
			{
				allSameNames.Add(pair.Key);
				needAddNames.Add(pair.Key);			
			}
		}
		foreach (KeyValuePair<string, UIWidgetConfig> pair in configs.m_widgetConfigsStringDict)
		{
			if (!nowConfig.m_widgetConfigsStringDict.ContainsKey(pair.Key) && !allSameNames.Contains(pair.Key))
			{
				allSameNames.Add(pair.Key);
				needAddNames.Add(pair.Key);
			}
		}

		// These widgets are absent from the target, so their config is looked up in the current
		// snapshot, and they are hidden without animation.
		foreach (string name in onlyGoalNames)
		{
			UIWidgetConfig targetWidgetConfig = null;
			if (nowConfig.m_widgetConfigsStringDict.ContainsKey(name))
			{
				targetWidgetConfig = nowConfig.m_widgetConfigsStringDict[name];
			}
			else if (nowConfig.m_popUpConfigsStringDict.ContainsKey(name))
			{
				targetWidgetConfig = nowConfig.m_popUpConfigsStringDict[name];
			}
			if (targetWidgetConfig != null && targetWidgetConfig.Panel != null)
			{
				targetWidgetConfig.Panel.Hide(false);
			}
		}

		// showOneConfig resolves each panel, shows it and then loads the target config into it.
		foreach (string name in needAddNames)
		{
			UIWidgetConfig targetWidgetConfig = null;
			if (configs.m_widgetConfigsStringDict.ContainsKey(name))
			{
				targetWidgetConfig = configs.m_widgetConfigsStringDict[name];
			}
			else if (configs.m_popUpConfigsStringDict.ContainsKey(name))
			{
				targetWidgetConfig = nowConfig.m_popUpConfigsStringDict[name];
			}
			if (targetWidgetConfig != null)
			{
				showOneConfig(targetWidgetConfig);
			}
		}
		 
		// Widgets on both sides stay open and only receive the target config. A panel that comes
		// from UI_MainUIManager rather than the registry is shown before loading, so a newly made
		// instance becomes visible.
		foreach (string name in onlyNowNames)
		{
			UIWidgetConfig targetWidgetConfig = null;
            if (configs.m_widgetConfigsStringDict.ContainsKey(name))
            {
                targetWidgetConfig = configs.m_widgetConfigsStringDict[name];
            }
            else if (configs.m_popUpConfigsStringDict.ContainsKey(name))
            {
                targetWidgetConfig = nowConfig.m_popUpConfigsStringDict[name];
            }
			if (targetWidgetConfig != null)
			{
				if (targetWidgetConfig.Panel != null)
				{
					targetWidgetConfig.Panel.LoadConfig(targetWidgetConfig);
				}
				else
				{
					MultiUIPanelBase panel = null;
					// Type.GetType returns null when the class name cannot be resolved, and the
					// widget is then skipped.
					Type type = Type.GetType(targetWidgetConfig.PanelClassName);
					if (type != null && m_typePanelTable.ContainsKey(type))
					{
						panel = m_typePanelTable[type];
					}
					else if (type != null)
					{
                        panel = UI_MainUIManager.Instance.tryGetInstance(type);
						if (panel != null)
						{
						panel.Show();
						}
					}
					if (panel != null)
					{
						panel.LoadConfig(targetWidgetConfig);
					}			
				}
			}			
			
		}
	}

	/// <summary>
	/// Returns false and changes nothing on an empty stack. The popped snapshot is applied without
	/// storeToStack, so going back does not push the state being left.
	/// </summary>
	public virtual bool GoBackPreviousConfig()
	{
		if (m_configStack.Count == 0)
		{
			return false;
		}
		this.switchPanels(this.m_configStack.Pop());
		return true;
	}

	/// <summary>
	/// Discards the newest snapshot without switching, so a later GoBackPreviousConfig skips it;
	/// does nothing when the stack is empty.
	/// </summary>
	public void DeleteLastConfigStack()
	{
		if (m_configStack.Count > 0)
		{
			m_configStack.Pop();
		}
	}

	/// <summary>
	/// Always returns true. An existing entry for the same type is removed first, so Add never
	/// throws on a duplicate key.
	/// </summary>
	public virtual bool registerPanel(MultiUIPanelBase panel)
	{
		if (this.m_typePanelTable.ContainsKey(panel.GetType()))
		{
			this.m_typePanelTable.Remove(panel.GetType());
		}
		this.m_typePanelTable.Add(panel.GetType(), panel);
		return true;
	}

	/// <summary>
	/// Removes by type, not by instance, so passing any panel of a type drops whichever panel is
	/// registered for it; returns false when none is.
	/// </summary>
	public virtual bool unregisterPanel(MultiUIPanelBase panel)
	{
		if (this.m_typePanelTable.ContainsKey(panel.GetType()))
		{
			this.m_typePanelTable.Remove(panel.GetType());
			return true;
		}
		return false;
	}

	/// <summary>
	/// The panel comes from the config, then the registry, then UI_MainUIManager. It is shown
	/// before its config is loaded. Nothing happens if no panel is found or the class name does not
	/// resolve.
	/// </summary>
	public void showOneConfig(UIWidgetConfig showConfig)
	{
		MultiUIPanelBase panel = null;
		if (showConfig.Panel != null)
		{
			panel = showConfig.Panel;
		}
		else
		{
			Type type = System.Type.GetType(showConfig.PanelClassName);
			if (type != null)
			{
				if (m_typePanelTable.ContainsKey(type))
				{
					panel = m_typePanelTable[type];
				}
				else
				{
                    panel = UI_MainUIManager.Instance.tryGetInstance(type);
				}
			}

		}
		if (panel != null)
		{
			panel.Show();
			panel.LoadConfig(showConfig);
		}
	}
}
