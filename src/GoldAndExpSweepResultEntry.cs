/*
 * Sweep result entry that carries a gold amount and an exp amount, passing time and the position
 * flag to its base entry.
 */
using UnityEngine;

/// <summary>
/// 利用GoldAndExpSweepResultEntry
/// </summary>
public class GoldAndExpSweepResultEntry : SweepResultEntry
{
    public int gold;
    public int exp;

    public GoldAndExpSweepResultEntry(int gold, int exp, float time = 0, bool isChangePosition = true) : base(time, isChangePosition)
    {
        this.gold = gold;
        this.exp = exp;
    }
}
