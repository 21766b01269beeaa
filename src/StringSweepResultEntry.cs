/*
 * Holds the text for a label sweep result row, plus its wait time and scroll flag.
 */
using UnityEngine;

public class StringSweepResultEntry : SweepResultEntry
{
    public string text = string.Empty;

    public StringSweepResultEntry(string text, float time = 0f, bool isChangePosition = true): base(time, isChangePosition)
    {
        this.text = text;
    }
}
