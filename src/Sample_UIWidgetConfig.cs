/*
 * State for one panel: its type, checked to derive from the panel base, and a list of parameters
 * read by position.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Exceptions;

public class Sample_UIWidgetConfig
{
    private System.Type _uiType;
    public System.Type uiType
    {
        get
        {
            return _uiType;
        }
        set
        {
            // IsSubclassOf is false for the base type itself, so only strict subclasses pass.
            if (!value.IsSubclassOf(typeof(Sample_MultiUIPanelBase)))
            {
                throw new DorvimexDataConvertException("Type must extends MultiUIBase");
            }
            _uiType = value;
        }
    }

    public List<object> paramList = new List<object>();

    public Sample_UIWidgetConfig()
    {

    }

    public Sample_UIWidgetConfig(System.Type uiType)
    {
        this.uiType = uiType;
    }

    public Sample_UIWidgetConfig(System.Type uiType, List<object> paramList)
    {
        this.uiType = uiType;
        // Keeps the caller's list object, so later changes to it show up here; the params
        // constructor copies elements instead.
        this.paramList = paramList;
    }

    public Sample_UIWidgetConfig(System.Type uiType, params object[] paramArray)
    {
        this.uiType = uiType;
        paramList.Clear();
        foreach (object param in paramArray)
        {
            paramList.Add(param);
        }
    }
}
