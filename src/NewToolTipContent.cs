using UnityEngine;

/// <summary>
/// One kind of content the shared NewToolTip can show. Callers fill its data after
/// NewToolTip.getContent and before NewToolTip.Show; Show then calls refresh so the texts and
/// pictures follow that data.
/// </summary>
public abstract class NewToolTipContent : MonoBehaviour
{
    public RectTransform rectTransform
    {
        get { return this.GetComponent<RectTransform>(); }
    }

    /// <summary>
    /// Writes the data set by the caller into the content's texts and pictures.
    /// </summary>
    public abstract void refresh();
}
