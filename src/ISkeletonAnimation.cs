/*
 * Exposes a Spine skeleton, three bone-update events and a LateUpdate method.
 */
using UnityEngine;

public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;

	event UpdateBonesDelegate UpdateWorld;

	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();

	Spine.Skeleton Skeleton
	{
		get;
	}
}
