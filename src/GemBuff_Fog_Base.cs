/*
 * Defines the protobuf-serialized fog buffs that hide gem slots for enemy-camp units. Applying or
 * removing one for an enemy receiver asks the gem controller, when it exists, to refresh its fogs.
 * That refresh can then consult each variant's getSlotFogging override to decide, slot by slot,
 * whether the slot is fogged. Receivers of any other camp are ignored entirely.
 */
using UnityEngine;


using ProtoBuf;
using Dorvimex.Game.Utilities;

[ProtoContract]
[ProtoInclude(2001, typeof(GemBuff_Fog_Alter))]
[ProtoInclude(2002, typeof(GemBuff_Fog_All))]
[ProtoInclude(2003, typeof(GemBuff_Fog_Down))]
[ProtoInclude(2004, typeof(GemBuff_Fog_Left))]
[ProtoInclude(2005, typeof(GemBuff_Fog_Random))]
[ProtoInclude(2006, typeof(GemBuff_Fog_Right))]
[ProtoInclude(2007, typeof(GemBuff_Fog_Up))]
public abstract class GemBuff_Fog_Base : GemBuffEffect
{
    public GemBuff_Fog_Base() : base()
    { 
    }
    public GemBuff_Fog_Base(BuffBase parentBuff) : base(parentBuff)
    {
    }

    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);

            // The controller singleton may be absent, so the refresh is skipped rather than
            // dereferencing null.
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshFogs();
            }
        }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);

            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshFogs();
            }
        }
    }
}

[ProtoContract]
public class GemBuff_Fog_All : GemBuff_Fog_Base
{
    public GemBuff_Fog_All() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Fog_All;
    }
    public GemBuff_Fog_All(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Fog_All;
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        return true;
    }
}

[ProtoContract]
public class GemBuff_Fog_Alter : GemBuff_Fog_Base
{
    /// <summary>
    /// fogValue selects which residue of the coordinate sum is fogged, and modValue sets the period
    /// of the pattern.
    /// </summary>
    private int fogValue;
    private int modValue = 2;

    public GemBuff_Fog_Alter() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Alter;
        modValue = 2;
        fogValue = 0;
    }
    public GemBuff_Fog_Alter(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Alter;
        modValue = 2;
        fogValue = 0;
    }

    /// <summary>
    /// This gives a checkerboard. Slot (2,2) sums to 4, and 4 % 2 = 0 matches fogValue, so it is
    /// fogged. Slot (1,2) sums to 3, giving 1, so it stays clear. modValue must stay nonzero.
    /// </summary>
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if ((slot.realIndex_x + slot.realIndex_y) % modValue == fogValue)
        {
            return true;
        }
        return false;
    }
}

[ProtoContract]
public class GemBuff_Fog_Down : GemBuff_Fog_Base
{
    public GemBuff_Fog_Down() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Down;
    }
    public GemBuff_Fog_Down(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Down;
    }

    /// <summary>
    /// Fogs the rows whose index is below half the grid height, using integer division. A height of
    /// 7 gives 3, so rows 0 to 2 are fogged.
    /// </summary>
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_y < ReGemController.Instance.GEM_GRID_HEIGHT / 2)
        {
            return true;
        }
        return false;
    }
}

[ProtoContract]
public class GemBuff_Fog_Left : GemBuff_Fog_Base
{
    public GemBuff_Fog_Left() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Left;
    }
    public GemBuff_Fog_Left(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Fog_Left;
    }

    /// <summary>
    /// Fogs the columns below half the grid width. A width of 6 gives 3, so columns 0 to 2 are
    /// fogged.
    /// </summary>
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_x < ReGemController.Instance.GEM_GRID_WIDTH / 2)
        {
            return true;
        }
        return false;
    }
}
