/*
 * Gem-board buff effects, each tied to a parent BuffBase and serialized with protobuf, where
 * subclasses are registered on their abstract bases through ProtoInclude tags. Fog buffs override
 * getSlotFogging to decide per slot whether it is hidden: one variant fixes a random half of all
 * slots at construction, and the others hide the upper half of x or y indices. The gravity buff
 * reports a new direction, and the block buffs hand out an extra gem function every fourth call.
 * Their onApply and onRemove act only for ENEMY receivers, then refresh gravity or add and remove
 * a named effect in ReGemEffectController, whose per-name counts need each add paired with a
 * remove.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

[ProtoContract]
public class GemBuff_Fog_Random : GemBuff_Fog_Base
{
    /// <summary>
    /// How many slots are fogged: the first fogCount entries of the shuffled slots list.
    /// </summary>
    private int fogCount = 0;
    private List<ReGemGridSlot> slots = new List<ReGemGridSlot>();

    public GemBuff_Fog_Random() : base()
    {
        buffType = GemBuffType.Fog_Random;
        // Integer half of the grid size, e.g. a 7x9 grid gives 63 / 2 = 31 fogged slots.
        fogCount = ReGemController.Instance.GEM_GRID_WIDTH * ReGemController.Instance.GEM_GRID_HEIGHT;
        fogCount = fogCount / 2;
        slots = new List<ReGemGridSlot>();
        // Every slot is collected and shuffled once here, so the fogged set stays the same for the
        // whole life of this buff; ReGemController.Instance and its gemGrid must already exist.
        var grid = ReGemController.Instance.gemGrid.realGridSlots;
        for (int i = 0; i < grid.GetLength(0); i++)
        {
            for (int j = 0; j < grid.GetLength(1); j++)
            {
                var slot = grid[i, j];
                slots.Add(slot);
            }
        }
        slots.Shuffle();
    }

    /// <summary>
    /// Same setup as the parameterless constructor, but attached to parentBuff.
    /// </summary>
    public GemBuff_Fog_Random(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Random;
        fogCount = ReGemController.Instance.GEM_GRID_WIDTH * ReGemController.Instance.GEM_GRID_HEIGHT;
        fogCount = fogCount / 2;
        slots = new List<ReGemGridSlot>();
        var grid = ReGemController.Instance.gemGrid.realGridSlots;
        for (int i = 0; i < grid.GetLength(0); i++)
        {
            for (int j = 0; j < grid.GetLength(1); j++)
            {
                var slot = grid[i, j];
                slots.Add(slot);
            }
        }
        slots.Shuffle();
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        // IndexOf is a linear search; a slot not in the list gives -1 and is never fogged.
        int slotIndex = slots.IndexOf(slot);
        if(slotIndex >= 0 && slotIndex < fogCount)
        {
            return true;
        }
        return false;
    }
}



[ProtoContract]
public class GemBuff_Fog_Right : GemBuff_Fog_Base
{
    public GemBuff_Fog_Right() : base()
    {
        buffType = GemBuffType.Fog_Right;
    }

    public GemBuff_Fog_Right(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Right;
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        // Integer division: a width of 7 gives 3, so columns 3 to 6 (four of seven) are fogged; a
        // width of 8 fogs columns 4 to 7.
        if (slot.realIndex_x >= ReGemController.Instance.GEM_GRID_WIDTH / 2)
        {
            return true;
        }
        return false;
    }
}









[ProtoContract]
public class GemBuff_Fog_Up : GemBuff_Fog_Base
{
    public GemBuff_Fog_Up() : base()
    {
        buffType = GemBuffType.Fog_Up;
    }

    public GemBuff_Fog_Up(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Up;
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        // Rows with realIndex_y at or above the integer half height are fogged, e.g. height 9 fogs
        // rows 4 to 8.
        if(slot.realIndex_y >= ReGemController.Instance.GEM_GRID_HEIGHT / 2)
        {
            return true;
        }
        return false;
    }
}










[ProtoContract]
[ProtoInclude(4001, typeof(GemBuff_ChangeDirection_Bottom))]
public abstract class GemBuff_ChangeDirection : GemBuffEffect
{
    /// <summary>
    /// Stays NoData unless a subclass sets it; getNewGravityDirection returns it as is.
    /// </summary>
    protected RG_GravityDirection newDirection = RG_GravityDirection.NoData;

    public GemBuff_ChangeDirection() : base() { }
    public GemBuff_ChangeDirection(BuffBase parentBuff) : base(parentBuff) { }

    public override RG_GravityDirection getNewGravityDirection()
    {
        return newDirection;
    }

    /// <summary>
    /// Non-ENEMY receivers are ignored entirely, not even the base call runs; the gravity refresh
    /// follows the base call and is skipped when no ReGemController exists.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if(reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            if(ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshGravityDirection();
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
                ReGemController.Instance.refreshGravityDirection();
            }
        }
    }
 
}




[ProtoContract]
public class GemBuff_ChangeDirection_Bottom : GemBuff_ChangeDirection
{
    public GemBuff_ChangeDirection_Bottom() : base()
    {
        buffType = GemBuffType.ChangeDirection_Bottom;
        newDirection = RG_GravityDirection.Down;
    }

    public GemBuff_ChangeDirection_Bottom(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.ChangeDirection_Bottom;
        newDirection = RG_GravityDirection.Down;
    }

    /// <summary>
    /// base.onApply repeats the ENEMY check and refreshes gravity before the visual effect is
    /// registered.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if(reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);

            // Increments the shared count for this effect name; it must be matched by the
            // removeBuffEffect in onRemove or the effect never ends.
            ReGemEffectController.Instance.addBuffEffect("Gem_Skilleffect_02");
        }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        if(reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            ReGemEffectController.Instance.removeBuffEffect("Gem_Skilleffect_02");
        }
    }
}






/// <summary>
/// Every fourth requested gem function is a ClickRock_ReGemFunc built with 1.
/// </summary>
[ProtoContract]
public class GemBuff_Block_Clearable : GemBuff_PeriodGems
{
    public GemBuff_Block_Clearable() : base()
    {
        buffType = GemBuffType.Block_Clearable;
        appearOnCount = 4;
        additonalGemFunc = new ClickRock_ReGemFunc(null,1);
    }

    public GemBuff_Block_Clearable(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Block_Clearable;
        appearOnCount = 4;
        additonalGemFunc = new ClickRock_ReGemFunc(null, 1);
    }

    public override void onApply(BattleUnitController reciever)
    {
        if(reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            // Both block buffs use the name Gem_Skilleffect_01, so their counts add up and the
            // effect stays while either is active.
            ReGemEffectController.Instance.addBuffEffect("Gem_Skilleffect_01");
        }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            ReGemEffectController.Instance.removeBuffEffect("Gem_Skilleffect_01");
        }
    }
}






/// <summary>
/// Every fourth requested gem function is a TimeRock_ReGemFunc built with 3.
/// </summary>
[ProtoContract]
public class GemBuff_Block_Unclearable : GemBuff_PeriodGems
{
    public GemBuff_Block_Unclearable() : base()
    {
        buffType = GemBuffType.Block_Unclearable;
        appearOnCount = 4;
        additonalGemFunc = new TimeRock_ReGemFunc(null, 3);
    }

    public GemBuff_Block_Unclearable(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Block_Unclearable;
        appearOnCount = 4;
        additonalGemFunc = new TimeRock_ReGemFunc(null, 3);
    }

    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            ReGemEffectController.Instance.addBuffEffect("Gem_Skilleffect_01");
        }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            ReGemEffectController.Instance.removeBuffEffect("Gem_Skilleffect_01");
        }
    }
}





/// <summary>
/// Abstract base for buffs that inject an extra gem function on a fixed period; tags 3001 and 3002
/// select the concrete subclass when deserializing.
/// </summary>
[ProtoContract]
[ProtoInclude(3001, typeof(GemBuff_Block_Clearable))]
[ProtoInclude(3002, typeof(GemBuff_Block_Unclearable))]
public abstract class GemBuff_PeriodGems : GemBuffEffect
{
    /// <summary>
    /// Serialized, so the position in the cycle is kept with the buff.
    /// </summary>
    [ProtoMember(50)] public int counter = 0;
    [ProtoMember(60)] public int appearOnCount;
    [ProtoMember(70)] public ReGemFuncBase additonalGemFunc;
    public GemBuff_PeriodGems() : base() { }
    public GemBuff_PeriodGems(BuffBase parentBuff) : base(parentBuff) { }

    /// <summary>
    /// Increments first, then compares: with appearOnCount 4, calls 1 to 3 return null and call 4
    /// returns additonalGemFunc and resets to 0; an appearOnCount of 1 or less returns it on every
    /// call, and the same instance is returned each time.
    /// </summary>
    public override ReGemFuncBase getNextGemFunc()
    {
        counter++;
        if(counter >= appearOnCount)
        {
            counter = 0;
            return additonalGemFunc;
        }
        return null;

    }
}
