/*
 * Describes one panel in a scene's UI: the panel object, its class name and a list of arguments
 * for it. The two Convert methods switch between object and name forms through
 * UI_MultiUIPanelConverter, which lets a scene config store panels by name and restore them later.
 */
using UnityEngine;
using System.Collections.Generic;

//UI中每個panel的資訊
public class UIWidgetConfig
{	
	MultiUIPanelBase _panel;
    public string PanelClassName = string.Empty;
    public List<object> paramList = new List<object>();

    public UIWidgetConfig()
    {

    }

    public UIWidgetConfig(MultiUIPanelBase newPanel)
    {
        Panel = newPanel;
        PanelClassName = newPanel.GetType().ToString();
    }

    /// <summary>
    /// The caller's list is kept as is, not copied, so later changes to it show here.
    /// </summary>
    public UIWidgetConfig(MultiUIPanelBase newPanel, List<object> paramList)
    {
        Panel = newPanel;
        this.paramList = paramList;
        PanelClassName = newPanel.GetType().ToString();
    }

    public UIWidgetConfig(MultiUIPanelBase newPanel, params object[] paramArray)
    {
        Panel = newPanel;
        paramList.Clear();
        PanelClassName = newPanel.GetType().ToString();

        foreach( object obj in paramArray )
        {
            paramList.Add(obj);
        }
    }

    public MultiUIPanelBase Panel
    {
        get
        {
            return _panel;
        }
        set
        {
            _panel = value;           
        }
    }

    /// <summary>
    /// An index past the end yields default(T), and a wrong T throws on the cast. With paramList
    /// {5, "a"}, GetParamter&lt;int&gt;(0) gives 5 and GetParamter&lt;string&gt;(2) gives null.
    /// </summary>
    public virtual T GetParamter<T>(int parameterIndex)
    {
        if (paramList.Count > parameterIndex)
        {
            return (T)paramList[parameterIndex];
        }
        return default(T);
    }

    public MultiUIPanelBase ConvertClassNameToMultiUIPanelBase()
    {
        if (PanelClassName == string.Empty)
        {
            return null;
        }

        MultiUIPanelBase mpb = UI_MultiUIPanelConverter.GetMultiUIPanelBase(PanelClassName);
        if (mpb != null)
        {
            _panel = mpb;
        }

        return mpb;
    }

    public string ConvertMultiUIPanelBaseToString()
    {
        PanelClassName = UI_MultiUIPanelConverter.ConvertToClassName(_panel);

        return PanelClassName;
    }

}
