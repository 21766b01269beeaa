/*
 * Defines the protobuf-serialized family of gem-destroying buffs. Applying one to an enemy-camp
 * unit registers a countdown effect whose animation callback is this buff's OnAnimationEvent, then
 * hands the buff to the gem controller. When that callback fires, the controller destroys the gems
 * targeted by the buff and the countdown effect is removed under the same key. Subclasses differ
 * only in the buffType they set. The random-color variant also fixes its target color on first
 * request.
 */
using UnityEngine;


using ProtoBuf;
using Dorvimex.Game.Utilities;

/// <summary>
/// Each ProtoInclude tag ties one subclass to a field number, so that a serialized base reference
/// comes back as the right concrete type.
/// </summary>
[ProtoContract]
[ProtoInclude(6002, typeof(GemBuff_DestroyGem_Normal))]
[ProtoInclude(6003, typeof(GemBuff_DestroyGem_Up))]
[ProtoInclude(6004, typeof(GemBuff_DestroyGem_Down))]
[ProtoInclude(6001, typeof(GemBuff_DestroyGem_Ultimate))]
[ProtoInclude(6005, typeof(GemBuff_DestroyGem_Random))]
[ProtoInclude(6006, typeof(GemBuff_DestroyGem_All))]
[ProtoInclude(6007, typeof(GemBuff_DestroyGem_RandomColor))]
public abstract class GemBuff_DestroyGem : GemBuffEffect
{
    /// <summary>
    /// This default is overwritten by every shown subclass, because the base constructor body runs
    /// before the subclass body.
    /// </summary>
    public GemBuff_DestroyGem() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Ultimate;
    }
    public GemBuff_DestroyGem(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Ultimate;
    }

    /// <summary>
    /// Only enemy-camp receivers are handled, and for any other camp nothing happens, including the
    /// base apply. The countdown effect and its callback are registered before the buff reaches the
    /// gems, so the callback is in place by the time gems carry the buff.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            ReGemEffectController.Instance.addBuffEffect("Gem_skilleffect_countdown", this.OnAnimationEvent);
            ReGemController.Instance.applyBuffToGems(this);
        }
    }

    /// <summary>
    /// The countdown effect is not removed here; only OnAnimationEvent removes it.
    /// </summary>
    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
        }
    }

    /// <summary>
    /// Runs as the countdown effect's callback. It destroys this buff's targeted gems first, then
    /// removes the effect by the same key used at registration.
    /// </summary>
    public void OnAnimationEvent()
    {
        ReGemController.Instance.clearBuffTargetToDestroyGems(this);
        ReGemEffectController.Instance.removeBuffEffect("Gem_skilleffect_countdown");
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Ultimate : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Ultimate() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Ultimate;
    }
    public GemBuff_DestroyGem_Ultimate(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Ultimate;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Normal : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Normal() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Normal;
    }
    public GemBuff_DestroyGem_Normal(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Normal;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Up : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Up()
        : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Up;
    }
    public GemBuff_DestroyGem_Up(BuffBase parentBuff)
        : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Up;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Down : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Down()
        : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Down;
    }
    public GemBuff_DestroyGem_Down(BuffBase parentBuff)
        : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Down;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Random : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Random() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Random;
    }
    public GemBuff_DestroyGem_Random(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_Random;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_All : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_All() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_All;
    }
    public GemBuff_DestroyGem_All(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_All;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_RandomColor : GemBuff_DestroyGem
{
    /// <summary>
    /// A value of -1 marks that no color has been chosen yet.
    /// </summary>
    private int targetColor = -1;

    public GemBuff_DestroyGem_RandomColor() : base()
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_RandomColor;
    }
    public GemBuff_DestroyGem_RandomColor(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.DestroyGem_RandomColor;
    }

    /// <summary>
    /// Picks the color lazily with the integer Random.Range, whose upper bound is exclusive, and
    /// keeps it for all later calls. For example, with HEROES_PER_TEAM of 5 the first call stores
    /// one value from 0 to 4.
    /// </summary>
    public int GetTargetColor()
    {
        if (targetColor < 0)
        {
            targetColor = Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
        }
        return targetColor;
    }
}
