/*
 * Button for one language entry. init stores the entry and a callback and then renders the label;
 * a null entry shows "-". A click passes this object to the callback, if one is set.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine.UI;

public class LanguageObject : MonoBehaviour {

    public Text txtButtonText;

    public Action<LanguageObject> callback;

    public LanguageExcelEntity excel;

    public void init (LanguageExcelEntity excel, Action<LanguageObject> callback)
    {
        this.excel = excel;
        this.callback = callback;

        renew();
    }

    public void renew()
    {
        if (excel == null)
        {
            txtButtonText.text = "-";
        }
        else
        {
            txtButtonText.text = excel.displayName;
        }
    }

    public void OnClick()
    {
        if (callback != null)
        {
            callback(this);
        }
    }
}
