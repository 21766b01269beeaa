/*
 * Holds the UI state of a scene: the current panel plus widget and pop-up configs, each kept
 * twice, once keyed by panel object and once by class name. The add and remove methods update both
 * keyings of a kind together. Before a scene change, ConvertToStringDictForChangeScene rebuilds
 * the name-keyed dictionaries from the panel-keyed ones. ReLoadFromStringDictForChangeBack later
 * rebuilds the panel-keyed ones from the names, resolving panels through UI_MultiUIPanelConverter.
 * clone copies only the name-keyed side, so a copy needs the reload before its panel-keyed
 * dictionaries hold anything.
 */
using UnityEngine;
using System.Collections.Generic;

//UI場景資訊
public class UISceneConfig
{
	public PanelName currentPanel;
	
	public Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigs = new Dictionary<MultiUIPanelBase, UIWidgetConfig>();//刷新用的dictionary
	public Dictionary<MultiUIPanelBase, UIWidgetConfig> popUpConfigs = new Dictionary<MultiUIPanelBase, UIWidgetConfig>();
    public Dictionary<string, UIWidgetConfig> m_widgetConfigsStringDict = new Dictionary<string, UIWidgetConfig>();
    public Dictionary<string, UIWidgetConfig> m_popUpConfigsStringDict = new Dictionary<string, UIWidgetConfig>();
   
	
	/// <summary>
	/// Any entry for the same panel or the same type name is dropped first, so the two Add calls do
	/// not throw on a duplicate key; config.Panel must not be null, since GetType is called on it.
	/// </summary>
	public void addWidgetConfig(UIWidgetConfig config)
	{
        removeWidgetConfig(config.Panel);       

        widgetConfigs.Add(config.Panel, config);
        m_widgetConfigsStringDict.Add(config.Panel.GetType().ToString(), config);
    }
	
	public void addPopUpConfig(UIWidgetConfig config)
	{		
        removePopUpConfig(config.Panel);  

        popUpConfigs.Add(config.Panel, config);
        m_popUpConfigsStringDict.Add(config.Panel.GetType().ToString(), config);
    }
	
	public void removeWidgetConfig(MultiUIPanelBase panel)
	{
		if( widgetConfigs.ContainsKey(panel) )
		{
			widgetConfigs.Remove(panel);
		}

        if (m_widgetConfigsStringDict.ContainsKey(panel.GetType().ToString()))
        {
            m_widgetConfigsStringDict.Remove(panel.GetType().ToString());
        }
	}
	
	public void removePopUpConfig(MultiUIPanelBase panel)
	{
		if( popUpConfigs.ContainsKey(panel) )
		{
			popUpConfigs.Remove(panel);
		}

        if (m_popUpConfigsStringDict.ContainsKey(panel.GetType().ToString()))
        {
            m_popUpConfigsStringDict.Remove(panel.GetType().ToString());
        }
    }

    #region ConvertForChangeScene
    public void ConvertToStringDictForChangeScene()
    {
        ConvertWidgetConfigsToStringDict();
        ConvertPopUpConfigsToStringDict();
    }

    public void ReLoadFromStringDictForChangeBack()
    {
        ReLoadPopUpConfigsFromStringDict();
        ReLoadWidgetConfigsFromStringDict();
    }    

    void ConvertWidgetConfigsToStringDict()
    {
        convertToStringDict(widgetConfigs, ref m_widgetConfigsStringDict);        
    }

    void ReLoadWidgetConfigsFromStringDict()
    {
        reloadwidgetConfigDict(m_widgetConfigsStringDict, ref widgetConfigs);
    }

    void ConvertPopUpConfigsToStringDict()
    {
        convertToStringDict(popUpConfigs, ref m_popUpConfigsStringDict);
    }

    void ReLoadPopUpConfigsFromStringDict()
    {
        reloadwidgetConfigDict(m_popUpConfigsStringDict, ref popUpConfigs);
    }

    /// <summary>
    /// Rebuilds the panel-keyed dictionary from names. An empty source leaves the target untouched.
    /// Otherwise the target is cleared, and each config also gets its Panel restored from its own
    /// PanelClassName. If two names resolve to the same panel, the first one enumerated is kept.
    /// </summary>
    static void reloadwidgetConfigDict(Dictionary<string, UIWidgetConfig> convertDict, ref Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigsDict)
    {
        if (convertDict.Count <= 0)
        {
            return;
        }
        else
        {
            if (widgetConfigsDict.Count > 0)
            {
                widgetConfigsDict.Clear();
            }

            foreach (KeyValuePair<string, UIWidgetConfig> item in convertDict)
            {
                string className = item.Key;
                MultiUIPanelBase multiUIPanelBase = UI_MultiUIPanelConverter.GetMultiUIPanelBase(className);
                UIWidgetConfig uiwc = item.Value;
                uiwc.ConvertClassNameToMultiUIPanelBase();

                if (!widgetConfigsDict.ContainsKey(multiUIPanelBase))
                {
                    widgetConfigsDict.Add(multiUIPanelBase, uiwc);
                }
            }
        }
    }

    /// <summary>
    /// Reverse of the reload. An empty source returns early and keeps the old names; otherwise the
    /// names are rebuilt and each config's PanelClassName is set too. For example, one entry with
    /// panel P and config C yields a single entry keyed by ConvertToClassName(P), and
    /// C.PanelClassName then holds that same name.
    /// </summary>
    static void convertToStringDict(Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigsDict, ref Dictionary<string, UIWidgetConfig> convertDict)
    {
        if (widgetConfigsDict.Count <= 0)
        {
            return;
        }
        else
        {
            convertDict.Clear();
            foreach (KeyValuePair<MultiUIPanelBase, UIWidgetConfig> item in widgetConfigsDict)
            {
                string className = UI_MultiUIPanelConverter.ConvertToClassName(item.Key);
                item.Value.ConvertMultiUIPanelBaseToString();

                if (!convertDict.ContainsKey(className))
                {
                    convertDict.Add(className, item.Value);
                }
            }
        }
    } 
    #endregion

    /// <summary>
    /// The copy shares the same UIWidgetConfig objects, since only references are added.
    /// </summary>
    public UISceneConfig clone()
	{
		UISceneConfig clone = new UISceneConfig();
		
		clone.currentPanel = currentPanel;

        foreach( KeyValuePair<string, UIWidgetConfig> item in m_popUpConfigsStringDict )
        {
            clone.m_popUpConfigsStringDict.Add(item.Key, item.Value);
        }

        foreach (KeyValuePair<string, UIWidgetConfig> item in m_widgetConfigsStringDict)
        {
            clone.m_widgetConfigsStringDict.Add(item.Key, item.Value);
        }

		return clone;
	}
}
