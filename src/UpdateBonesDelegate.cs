/*
 * Signature for bone-update handlers; all three events of ISkeletonAnimation use it.
 */
using UnityEngine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
