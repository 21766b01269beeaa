using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text only_ s item.
/// </summary>
public class TextOnly_SItem : ScrollViewSingleItem {
    public Text TextContent;

    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="_text">defined text</param>
    public void SetParameter(string _text) {
        // The call does nothing when no Text is assigned.
        if (TextContent != null) {
            TextContent.text = _text;
        }
    }
}
