/*
 * Builds the child input list for OSkillCreatorBase from the inspector inputs. There are count
 * copies, or one copy per unit of a chosen effect target when asTargets is set. Each copy's create
 * time and position offset are stepped by its index. Init sets caster, skillInput and the effect
 * target list itself, because the list building needs them before base.init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class OSkillContinousCreator : OSkillCreatorBase
{
	public bool asTargets;
	public bool changeBySide = true;
	public int effectTargetIndex;

	public float baseTime;
	public float continousTime;

	public int count;

	public Vector2 baseOffset = new Vector2();
	public Vector2 continousOffset = new Vector2();

	public List<OSkillChildInput> inspectorChildInputs = new List<OSkillChildInput>();

	public override void init (
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent,
		FullOSkill skillRoot)
	{
		// When changeBySide is set and the skill is cast to the left, both offsets are flipped
		// with undoX before any copy is built.
		if(changeBySide && !skillInput.isCastingRight)
		{
			baseOffset = VectorExtension.undoX(baseOffset);
			continousOffset = VectorExtension.undoX(continousOffset);
		}
		this.skillRoot = skillRoot;
		this.caster = caster;
		this.skillInput = skillInput;
		if(parent != null)
		{
			effectTargetList = parent.GetEffectTargetList();
		}
		else
		{
			// At the root, the effect targets are copied and each one's current targets are
			// cleared for this caster.
			effectTargetList = new List<OSkillEffectTarget>(skillRoot.effectTargetList);
			foreach(var target in skillRoot.effectTargetList)
			{
	    			target.ClearNowTargets(caster);
			}
		}
		initChildInputs();
		base.init(caster, skillInput, parent, skillRoot);
	}


	private void initChildInputs()
	{
		childInputs = new List<OSkillChildInput>();
		// Falls back to count copies when asTargets is off or effectTargetIndex is out of range.
		if((!asTargets) || (effectTargetIndex >= effectTargetList.Count))
		{
			//If it is as targets,then the effect target index they'are invaild,we can just use original
			for(int i = 0;i<count;i++)
			{
				foreach(var input in inspectorChildInputs)
				{
					OSkillChildInput clone = input.clone();
					// Example: baseTime 0.2, continousTime 0.1, i = 2 shifts both create-time
					// bounds by 0.4 and adds baseOffset + 2 × continousOffset to both offset
					// bounds.
					clone.time.minCreateTime += baseTime + i * continousTime;
					clone.time.maxCreateTime += baseTime + i * continousTime;
					clone.position.positionMaxOffset += baseOffset + (float)i * continousOffset;
					clone.position.positionMinOffset += baseOffset + (float)i * continousOffset;
					childInputs.Add(clone);
				}
			}
		}
		else
		{
			// In this mode, count is not used; the number of copies follows the number of units
			// returned.
			List<BattleUnitController> units = effectTargetList[effectTargetIndex].GetEffectUnits(caster, skillInput);
			for(int i = 0;i<units.Count;i++)
			{
				foreach(var input in inspectorChildInputs)
				{
					OSkillChildInput clone = input.clone();
					clone.time.minCreateTime += baseTime + i * continousTime;
					clone.time.maxCreateTime += baseTime + i * continousTime;
					clone.position.positionMaxOffset += baseOffset + (float)i * continousOffset;
					clone.position.positionMinOffset += baseOffset + (float)i * continousOffset;
					// Each copy of copy index i is bound to units[i].
					clone.nonSerial.targetUnit = units[i];
					childInputs.Add(clone);
				}
			}
		}

	}
	
}
