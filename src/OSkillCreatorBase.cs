/*
 * Adds time-driven child spawning on top of OSkillBase. After base initialisation, each child
 * input is initialised, and every frame Update spawns the children whose create time has been
 * reached. ByStarting children measure that time from spawn, and ByTrigger children from
 * onSkillTrigger. Once no child is left waiting, the object requests its own destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class OSkillCreatorBase : OSkillBase
{
    protected List<OSkillChildInput> childInputs = new List<OSkillChildInput>();

    public override void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
    {
        base.init(caster, skillInput, parent, skillRoot);
        foreach (var childInput in childInputs)
        {
            childInput.init();
        }
    }

    public override void Update()
    {
        base.Update();
        if (!isInit)
        {
            return;
        }

        // With an empty childInputs, nothing here ends the object, which is left to maxLifeTime.
        if (childInputs.Count > 0)
        {
            int createChildsCount = 0;

            foreach(var childInput in childInputs)
            {
                if (childInput.nonSerial.childState != OSkillPrefabState.WatingCheck)
                {
                    continue;
                }
                // Counts children that are waiting at the start of this pass, including ones
                // spawned in it, so destroySelf comes one frame after the last spawn. Time types
                // other than the two below keep counting and hold the object alive.
                createChildsCount++;

                if (childInput.time.timeType == OSkillTimeType.ByStarting)
                {
                    if (aliveTime >= childInput.nonSerial.createTime)
                    {
                        childInput.nonSerial.childState = OSkillPrefabState.Created;
                        createChilds(childInput);
                        continue;
                    }
                }
                else if (childInput.time.timeType == OSkillTimeType.ByTrigger)
                {
                    // triggerTime stays at float.MinValue until onSkillTrigger, so ByTrigger
                    // children wait for the trigger.
                    if (triggerTime >= childInput.nonSerial.createTime)
                    {
                        childInput.nonSerial.childState = OSkillPrefabState.Created;
                        createChilds(childInput);
                        continue;
                    }
                }
            }
            if (createChildsCount == 0)
            {
                destroySelf();
            }
        }
    }
}
