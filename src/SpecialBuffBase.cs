using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Base of the special buff effects that OSkill builds by class name from a SpecialBuffEnum value,
/// each with a constructor (BuffBase, List&lt;float&gt;). paramList holds the numbers from the
/// skill data, kept as given.
/// </summary>
[Serializable]
[ProtoContract]
public abstract class SpecialBuffBase : BuffEffectBase
{
    [ProtoMember(30)]
    public List<float> paramList = new List<float>();

    public SpecialBuffBase() { }

    public SpecialBuffBase(BuffBase parentBuff, List<float> paramList) : base(parentBuff)
    {
        this.paramList = paramList;
    }
}
