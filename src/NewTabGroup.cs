using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of NewTabButtons of which one is selected at a time. init hands the group's callback to
/// every button; clicking a button selects it and passes its parameter to the callback, and
/// curParameter keeps the selected one. With tabButtons left empty, the buttons under this object
/// are taken in order.
/// </summary>
public class NewTabGroup : MonoBehaviour
{
    public List<NewTabButton> tabButtons = new List<NewTabButton>();

    private Action<string> onClickTab;
    private string _curParameter = string.Empty;
    public string curParameter
    {
        get
        {
            return _curParameter;
        }
    }

    public void init(Action<string> onClickTab)
    {
        this.onClickTab = onClickTab;
        if (tabButtons.Count == 0)
        {
            tabButtons.AddRange(GetComponentsInChildren<NewTabButton>(true));
        }
        foreach (NewTabButton tabButton in tabButtons)
        {
            tabButton.group = this;
        }
    }

    public void select(NewTabButton selected)
    {
        foreach (NewTabButton tabButton in tabButtons)
        {
            tabButton.setSelected(tabButton == selected);
        }
        _curParameter = selected.parameter;
        if (onClickTab != null)
        {
            onClickTab(selected.parameter);
        }
    }
}
