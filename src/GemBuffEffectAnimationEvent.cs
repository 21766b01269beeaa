using System;
using UnityEngine;

/// <summary>
/// Sits beside a gem buff effect's Animator and receives its clip's animation event, passing it
/// on to the action that ReGemEffectController set when it created the effect.
/// </summary>
public class GemBuffEffectAnimationEvent : MonoBehaviour
{
	public Action m_specialEvent;

	public void specialEvent()
	{
		if (m_specialEvent != null)
		{
			m_specialEvent();
		}
	}
}
