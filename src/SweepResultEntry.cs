/*
 * Base data for a sweep result row: its wait time and whether showing it scrolls the view to the
 * bottom.
 */
using UnityEngine;

public abstract class SweepResultEntry
{
    public float waitingTime;
    public bool isChangePosition = true;

    public SweepResultEntry(float waitingTime = 0f, bool isChangePosition = true)
    {
        this.waitingTime = waitingTime;
        this.isChangePosition = isChangePosition;
    }
}
