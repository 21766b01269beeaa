/*
 * Keeps at most one panel per concrete type and changes the screen by applying scene configs: a
 * config names the current screen and carries one widget config for each panel that should be
 * visible, with its state. The screen as it was can first be snapshotted onto a stack, so
 * goToPreviousConfig can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sample_MultiUIManager : MonoBehaviour
{
    public Sample_PanelName currentPanel;
    protected Dictionary<System.Type, Sample_MultiUIPanelBase> panelTable = new Dictionary<System.Type, Sample_MultiUIPanelBase>();
    /// <summary>
    /// Every active registered panel contributes its LoadConfig output, keyed by its type.
    /// </summary>
    protected Sample_UISceneConfig saveSceneConfig()
    {
        Sample_UISceneConfig config = new Sample_UISceneConfig();
        config.currentPanel = currentPanel;
        foreach (KeyValuePair<System.Type, Sample_MultiUIPanelBase> panel in panelTable)
        {
            if (panel.Value.isActive)
            {
                config.addWidgetConfig(panel.Value.LoadConfig());
            }
        }
        return config;
    }

    protected Stack<Sample_UISceneConfig> configStack = new Stack<Sample_UISceneConfig>();

    public virtual void switchPanels(Sample_PanelName panel, bool storeToStack = false)
    {
        // Here the config holds only the screen name and no widget entries; subclasses can
        // override to fill it in.
        Sample_UISceneConfig config = new Sample_UISceneConfig();
        config.currentPanel = panel;
        switchPanels(config, storeToStack);     
    }

    public void switchPanels(Sample_UISceneConfig configs, bool storeToStack = false)
    {
        if (storeToStack)
        {
            // Taken before anything is hidden, so it reflects the screen being left.
            configStack.Push(saveSceneConfig());
        }
        foreach (KeyValuePair<System.Type, Sample_MultiUIPanelBase> panel in panelTable)
        {
            if (panel.Value.isActive && !configs.widgetConfigs.ContainsKey(panel.Key))
            {
                panel.Value.Hide();
            }
        }
        foreach (KeyValuePair<System.Type, Sample_UIWidgetConfig> configPair in configs.widgetConfigs)
        {
            if (panelTable.ContainsKey(configPair.Key))
            {
                Sample_MultiUIPanelBase panel = panelTable[configPair.Key];
                if (!panel.isActive)
                {
                    panel.Show();
                }
                // Applied even to panels already visible so their state follows the config;
                // entries for unregistered types are skipped.
                panel.SaveConfig(configPair.Value);
            }
        }
        currentPanel = configs.currentPanel;
    }

    public virtual bool goToPreviousConfig()
    {
        if(configStack.Count == 0)
        {
            return false;
        }
        // Reapplied without pushing, so going back never adds to the stack.
        switchPanels(configStack.Pop(), false);
        return true;
    }

    /// <summary>
    /// Shows one panel on top without hiding others or changing currentPanel or the stack; returns
    /// null if the type is not registered.
    /// </summary>
    public virtual Sample_MultiUIPanelBase showOnePanel<T>() where T : Sample_MultiUIPanelBase
    {
        if (panelTable.ContainsKey(typeof(T)))
        {
            panelTable[typeof(T)].Show();
            return panelTable[typeof(T)];
        }
        return null;
    }

    public virtual Sample_MultiUIPanelBase hideOnePanel<T>() where T : Sample_MultiUIPanelBase
    {
        if (panelTable.ContainsKey(typeof(T)))
        {
            panelTable[typeof(T)].Hide();
            return panelTable[typeof(T)];
        }
        return null;
    }

    public virtual bool registerPanel(Sample_MultiUIPanelBase panel)
    {
        // Keyed by runtime type, so a second instance of the same type replaces the first and
        // false is returned.
        if (panelTable.ContainsKey(panel.GetType()))
        {
            panelTable[panel.GetType()] = panel;
            return false;
        }
        panelTable.Add(panel.GetType(), panel);
        return true;
    }

    public virtual bool unregisterPanel(Sample_MultiUIPanelBase panel)
    {
        if (panelTable.ContainsKey(panel.GetType()))
        {
            panelTable.Remove(panel.GetType());
            return true;
        }
        return false;
    }

    void Awake()
    {

    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
