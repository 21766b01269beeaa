/*
 * Defines the protobuf-serialized buffs that change which color gems show for enemy-camp units.
 * Applying or removing one for an enemy receiver asks the gem controller, when present, to refresh
 * gem colors. That refresh can read each variant's getGemColor mapping from a gem's original color
 * to its displayed color.
 */
using UnityEngine;


using ProtoBuf;
using Dorvimex.Game.Utilities;

[ProtoContract]
[ProtoInclude(5001, typeof(GemBuff_Confusion_Colored))]
[ProtoInclude(5002, typeof(GemBuff_Confusion_NoColored))]
public abstract class GemBuff_GemColor : GemBuffEffect
{
    /// <summary>
    /// This is only a default; both shown subclasses overwrite buffType after it runs.
    /// </summary>
    public GemBuff_GemColor() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_NoColored;
    }
    public GemBuff_GemColor(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_NoColored;
    }

    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);

            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshGemColor();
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
                ReGemController.Instance.refreshGemColor();
            }
        }
    }
}

[ProtoContract]
public class GemBuff_Confusion_Colored : GemBuff_GemColor
{
    public GemBuff_Confusion_Colored() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_Colored;
    }
    public GemBuff_Confusion_Colored(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_Colored;
    }

    /// <summary>
    /// Shifts every color to the next one and wraps around. With HEROES_PER_TEAM of 5, color 2
    /// becomes 3 and color 4 becomes 0.
    /// </summary>
    public override int getGemColor(int originColor)
    {
        return (originColor + 1) % GameDefinitions.Instance.HEROES_PER_TEAM;
    }
}

[ProtoContract]
public class GemBuff_Confusion_NoColored : GemBuff_GemColor
{
    private int targetColor;

    public GemBuff_Confusion_NoColored() : base()
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_NoColored;
        // The color is drawn once per instance, here and in the other constructor, so every gem
        // shows the same color whatever its original was.
        targetColor = Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
    }
    public GemBuff_Confusion_NoColored(BuffBase parentBuff)
        : base(parentBuff)
    {
        buffType = GemBuffEffect.GemBuffType.Confusion_NoColored;
        targetColor = Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
    }

    public override int getGemColor(int originColor)
    {
        return targetColor;
    }
}
