/*
 * Builds a one-off legacy tween for a UI object. The object is cloned under a pool parent and
 * placed at the original's world position. A linear curve is built for each SetCurveClass entry.
 * The returned Animation holds the clip, and the original object is never animated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RuntimeUIAnimationCreator
{
	/// <summary>
	/// Describes one animated property: the component Type, the property path, and the start and
	/// end time/value pairs of a straight-line curve.
	/// </summary>
	public class SetCurveClass
	{
        public Type Type;
        public string PropertyName;
		public float TimeStart;
		public float ValueStart;
		public float TimeEnd;
		public float ValueEnd;

		public SetCurveClass(Type type, string propertyName, 
		                     float timeStart, float valueStart, 
		                     float timeEnd, float valueEnd)
		{
			this.Type = type;
			this.PropertyName = propertyName;
			this.TimeStart = timeStart;
			this.ValueStart = valueStart;
			this.TimeEnd = timeEnd;
			this.ValueEnd = valueEnd;
		}
	}

	/// <summary>
	/// Create Runtime UI Animation (only support UI component).
	/// </summary>
	/// <param name="targetGobj">Target gobj.</param>
	/// <param name="aniPool">Ani pool.</param>
	/// <param name="propertyList">Property list.</param>
	public static Animation Create(GameObject targetGobj, GameObject aniPool, List<SetCurveClass> propertyList)
	{
		RectTransform targetRectTrans = targetGobj.GetComponent<RectTransform>();

		// The clone is animated instead of the source, which keeps its own state. It is reparented
		// under aniPool, and its position is then set explicitly.
		GameObject animationTargetGobj = UnityEngine.Object.Instantiate(targetGobj);
		animationTargetGobj.transform.SetParent(aniPool.transform);
		
		Animation animationComponent = animationTargetGobj.AddComponent<Animation>();
		
		
		RectTransform animationTargetRectTrans = animationTargetGobj.GetComponent<RectTransform>();
		animationTargetRectTrans.position = targetRectTrans.position;
		
		AnimationClip animationClip = new AnimationClip();
		animationClip.legacy = true;
		
		foreach (SetCurveClass prop in propertyList)
		{
			// Linear interpolation between the two keys. For example, (0, 0) to (1, 100) evaluates
			// to 50 at time 0.5.
			AnimationCurve animationCurve = AnimationCurve.Linear(prop.TimeStart, prop.ValueStart, prop.TimeEnd, prop.ValueEnd);
			// An empty path binds the curve to the clone's root object rather than to a child.
			animationClip.SetCurve(string.Empty, prop.Type, prop.PropertyName, animationCurve);
		}
		
		// For tween animation, use legacy animation.

		animationComponent.AddClip(animationClip, animationTargetGobj.name + "_AnimationClip");

		return animationComponent;
	}
}
