/*
 * Protobuf-serializable context for one skill cast: the hero skill entity, trigger type, gem
 * count, facing, fever flag, chain and combo. The skill name prefers an explicitly set value and
 * otherwise comes from the entity's excelData.
 */
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Entity;
[ProtoContract]
public class OSkillInput {
    [ProtoMember(10)]
    public HeroSkillDBEntity skillEntity = new HeroSkillDBEntity();

    [ProtoMember(20)]
    public OSkillTriggerType triggerType;

    [ProtoMember(30)]
    public int triggerGems;

    [ProtoMember(40)]
    public bool isCastingRight = true;

    [ProtoMember(50)]
    public bool isFeverCast;

    [ProtoMember(60)]
    public int chain = 1;

    [ProtoMember(70)]
    public int combo = 0;

    /// <summary>
    /// An empty string means no explicit name has been set.
    /// </summary>
    private string _skillName = string.Empty;

    public string skillName
    {
        set {
            this._skillName = value;
        }
        get {
            // Setting the name back to string.Empty restores the fallback. A null name is not
            // equal to string.Empty, so the getter returns null instead of falling back.
            if (_skillName != string.Empty)
            {
                return _skillName;
            }
            else if (skillEntity.excelData != null)
            {
                return skillEntity.excelData.getName;
            }
            return string.Empty;
        }
    }
}
