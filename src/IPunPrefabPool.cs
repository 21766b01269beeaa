/*
 * Contract for creating GameObjects by prefab id at a given position and rotation, and for
 * destroying them.
 */
using UnityEngine;

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
	void Destroy(GameObject gameObject);
}
