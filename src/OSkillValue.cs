/*
 * A skill value set in the inspector and serialized. realValue is filled at runtime by
 * HandleOSkillValue.
 */
using System;
using UnityEngine;
using ProtoBuf;

[ProtoContract]
[Serializable]
public class OSkillValue {
    [ProtoMember(10)] [SerializeField] public OSkillDamageReplaceType replaceType;
    [ProtoMember(20)] [SerializeField] public float inspectorValue;
    [ProtoMember(30)] [NonSerialized] public float realValue;
}
