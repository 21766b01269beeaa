/*
 * Builds a physics copy of this skeleton hierarchy and mirrors its simulated bone poses back onto
 * the original. Start clones the object, strips joints, rigidbodies and colliders from the
 * original, and pairs clone bones with original bones by bone name. FixedUpdate then steers the
 * clone's root Rigidbody to this transform and copies each paired local pose.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	Dictionary<Transform, Transform> shadowTable;
	GameObject shadowRoot;
	public bool hideShadow = true;
	
	void Start () {
		shadowRoot = (GameObject)GameObject.Instantiate(this.gameObject);
		if (hideShadow)
		{
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;
		}
		
		if (parent == null)
		{
			shadowRoot.transform.parent = this.transform.root;
		}
		else
		{
			shadowRoot.transform.parent = parent;
		}

		shadowTable = new Dictionary<Transform, Transform>();
		
		MonoBehaviour.Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());//VERY important to prevent infinite loop
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;
		
		
		// This is the world length of the local x axis; a lossy x scale of 2 gives 2. Because the
		// clone is reset to unit scale, joint anchors are multiplied by this value instead.
		Vector3 referenceScale = transform.TransformPoint(Vector3.right);
		float worldReferenceScale = Vector3.Distance(transform.position, referenceScale);
		shadowRoot.transform.localScale = Vector3.one;
		
		Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (Joint j in joints)
		{
			j.connectedAnchor *= worldReferenceScale;
		}
		
		// From here on, physics lives only on the clone; GetComponentsInChildren also covers this
		// object itself.
		Joint[] badJoints = GetComponentsInChildren<Joint>();
		foreach (Joint j in badJoints)
		{
			MonoBehaviour.Destroy(j);
		}
		
		Rigidbody[] badRigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody b in badRigidbodies)
		{
			MonoBehaviour.Destroy(b);
		}
		
		Collider[] badColliders = GetComponentsInChildren<Collider>();
		foreach (Collider c in badColliders)
		{
			MonoBehaviour.Destroy(c);
		}
		
		SkeletonUtilityBone[] bones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] badBones = GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (SkeletonUtilityBone b in badBones)
		{
			if (b.gameObject == gameObject)
				continue;
			
			// Only clone bones that have a Rigidbody are paired, and the first name match wins;
			// two originals sharing one name reach the same key, and Add then throws.
			foreach (SkeletonUtilityBone nb in bones)
			{
				if (nb.GetComponent<Rigidbody>() == null)
					continue;
				
				if (nb.boneName == b.boneName)
				{					
					shadowTable.Add(nb.transform, b.transform);
					break;
				}
					
			}
		}
		foreach (SkeletonUtilityBone b in bones)
		{
			MonoBehaviour.Destroy(b);
		}
	}
	
	void FixedUpdate () {
		// This needs a Rigidbody on the clone's root, copied from this object; otherwise
		// GetComponent returns null and the call throws.
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);
		// Keys are clone transforms and values are originals, so poses flow from the clone onto
		// the original.
		foreach(KeyValuePair<Transform, Transform> p in shadowTable)
		{
			p.Value.localPosition = p.Key.localPosition;
			p.Value.localRotation = p.Key.localRotation;
		}
		
	}
}
