/*
 * Shows a text entry by copying its string into the label; the base class handles the wait and
 * completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class StringSweepResultEntry_Item : SweepResultEntry_Item
{
    public Text textLabel;

    public override void setData(SweepResultEntry entry, System.Action<SweepResultEntry_Item> doneCallback)
    {
        base.setData(entry, doneCallback);

        textLabel.text = ((StringSweepResultEntry)entry).text;
    }
}
