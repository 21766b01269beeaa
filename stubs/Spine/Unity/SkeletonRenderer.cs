// Stand-in for spine-unity's SkeletonRenderer, SkeletonAnimator and SkeletonUtilityBone (in the global namespace, as in the
// spine-unity version the game was built with): a component holding a Skeleton. Draws nothing.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	[System.NonSerialized]
	public Skeleton skeleton = new Skeleton(new SkeletonData());
}

public class SkeletonAnimator : SkeletonRenderer
{
}

/// <summary>Stand-in for spine-unity's SkeletonUtilityBone: a GameObject following one bone, named by it.</summary>
public class SkeletonUtilityBone : MonoBehaviour
{
	public string boneName;
}
