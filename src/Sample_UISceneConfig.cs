/*
 * Snapshot of a screen: its name plus at most one widget config per panel type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sample_UISceneConfig
{
    public Sample_PanelName currentPanel;
    public Dictionary<System.Type, Sample_UIWidgetConfig> widgetConfigs = new Dictionary<System.Type, Sample_UIWidgetConfig>();

    public void addWidgetConfig(Sample_UIWidgetConfig config)
    {
        // Dictionary.Add throws on a duplicate key, so any older entry is removed first and the
        // new one replaces it.
        removeWidgetConfig(config.uiType);
        widgetConfigs.Add(config.uiType, config);
    }

    public void removeWidgetConfig(System.Type uiType)
    {
        if (widgetConfigs.ContainsKey(uiType))
        {
            widgetConfigs.Remove(uiType);
        }
    }
}
