/*
 * Chooses one of several skill prefabs based on how the skill was triggered. It then instantiates
 * the prefab, initialises it with the caster and this owner, parents it under the skill controller
 * and places it at the caster. Gem-connection skills pick by gem count counted from one, ultimates
 * take the first entry, and normal attacks pick by gem count counted from zero. When the count
 * runs past the list, the last entry is used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class FullOSkill : MonoBehaviour
{
    public float castOffset = 0;
    public List<OSkillBase> singleSkillList = new List<OSkillBase>();
    public List<OSkillEffectTarget> effectTargetList = new List<OSkillEffectTarget>();

    public OSkillBase castSkill(BattleUnitController caster, OSkillInput skillInput)
    {
        // A null prefab, from an empty list or a trigger type matched by no branch, makes
        // castSkill return null without instantiating anything.
        var prefab = GetSkillPrefab(caster, skillInput);

        OSkillBase ret = null;
        if (prefab != null)
        {
            ret = Instantiate(prefab);

            ret.init(caster, skillInput, null, this);
            OSkillController.Instance.setAsParent(ret.transform);
            ret.transform.position = caster.transform.position;
        }

        return ret;
    }

    public OSkillBase GetSkillPrefab(BattleUnitController caster, OSkillInput skillInput)
    {
        OSkillBase ret = null;
        if (skillInput.triggerType == OSkillTriggerType.GemConnection)
        {
            // Gem counts here start at one: 1 gem picks index 0. With 3 entries, 5 gems clamp to
            // the last entry.
            if (skillInput.triggerGems - 1 >= singleSkillList.Count)
            {
                ret = singleSkillList.LastOrDefault();
            }
            else
            {
                ret = singleSkillList[skillInput.triggerGems - 1];
            }
        }
        else if (skillInput.triggerType == OSkillTriggerType.Ultimate)
        {
            ret = singleSkillList.FirstOrDefault();
        }
        else if (skillInput.triggerType == OSkillTriggerType.NormalAttack)
        {
            // Here the gem count is used directly as the index, so 0 gems picks the first entry
            // and 1 picks the second.
            if (skillInput.triggerGems < singleSkillList.Count)
            {
                ret = singleSkillList[skillInput.triggerGems];
            }
            else
            {
                ret = singleSkillList.LastOrDefault();
            }
        }

        return ret;
    }
}
