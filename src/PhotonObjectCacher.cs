using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool behind networked battle objects: a removed object is hidden and kept under its name,
/// and the next Instantiate of that name takes it back instead of loading a new copy.
/// </summary>
public class PhotonObjectCacher : IPunPrefabPool
{
	private static PhotonObjectCacher _instance = new PhotonObjectCacher();
	public static PhotonObjectCacher Instance
	{
		get { return _instance; }
	}

	private Dictionary<string, Queue<GameObject>> cachedObjects = new Dictionary<string, Queue<GameObject>>();

	public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
	{
		Queue<GameObject> queue;
		if (cachedObjects.TryGetValue(prefabId, out queue))
		{
			while (queue.Count > 0)
			{
				GameObject cached = queue.Dequeue();
				// An object destroyed with its scene cannot be reused.
				if (cached != null)
				{
					cached.transform.position = position;
					cached.transform.rotation = rotation;
					cached.SetActive(true);
					return cached;
				}
			}
		}

		GameObject prefab = Resources.Load<GameObject>(prefabId);
		GameObject go = GameObject.Instantiate(prefab, position, rotation) as GameObject;
		go.name = prefabId;
		return go;
	}

	public void Destroy(GameObject gameObject)
	{
		gameObject.SetActive(false);

		Queue<GameObject> queue;
		if (!cachedObjects.TryGetValue(gameObject.name, out queue))
		{
			queue = new Queue<GameObject>();
			cachedObjects.Add(gameObject.name, queue);
		}
		queue.Enqueue(gameObject);
	}

	public static void RemoveGameObject(GameObject gameObject)
	{
		_instance.Destroy(gameObject);
	}
}
