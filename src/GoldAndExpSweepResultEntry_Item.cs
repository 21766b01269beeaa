/*
 * Shows one sweep result that carries gold and exp. The two item icons are bound to the gold and
 * player exp item types, the base item is set up, and the two counters receive the entry's
 * amounts. Update then advances the counters and split texts each frame.
 */
using UnityEngine;

/// <summary>
/// 利用GoldAndExpSweepResultEntry
/// </summary>
public class GoldAndExpSweepResultEntry_Item : SweepResultEntry_Item
{
    public InGame.TextAnimationController expAnim;
    public InGame.SplitText expSplitTxt;
    public InGame.TextAnimationController goldAnim;
    public InGame.SplitText goldSplitTxt;
    public ItemObject goldItemObject;
    public ItemObject expItemObject;

    /// <summary>
    /// The entry must be a GoldAndExpSweepResultEntry, or the cast throws InvalidCastException.
    /// Each counter is set to zero before its amount is set, the same two-step pattern the battle
    /// result popup uses.
    /// </summary>
    public override void setData(SweepResultEntry entry, System.Action<SweepResultEntry_Item> doneCallback)
    {
        goldItemObject.setItem(new Dorvimex.Game.Entity.ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_GOLD_ID, 0));
        expItemObject.setItem(new Dorvimex.Game.Entity.ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_PLAYER_EXP_ID, 0));

        base.setData(entry, doneCallback);

        GoldAndExpSweepResultEntry _entry = (GoldAndExpSweepResultEntry)entry;

        this.expAnim.setTextValue(0);
        this.expAnim.setTextValue(_entry.exp);
        this.goldAnim.setTextValue(0);
        this.goldAnim.setTextValue(_entry.gold);
    }

    public override void Update()
    {
        base.Update();

        // Components left unassigned are skipped rather than updated.
        if (expAnim != null)
        {
            this.expAnim.SyncUpdate(Time.deltaTime);
        }
        if (this.expSplitTxt != null)
        {
            this.expSplitTxt.SyncUpdate(Time.deltaTime);
        }
        if (this.goldAnim != null)
        {
            this.goldAnim.SyncUpdate(Time.deltaTime);
        }
        if (this.goldSplitTxt != null)
        {
            this.goldSplitTxt.SyncUpdate(Time.deltaTime);
        }
    }
}
