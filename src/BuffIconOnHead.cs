using UnityEngine;

/// <summary>
/// A buff icon shown over a unit's head. The unit rotates its icons by switching gameObjectActive,
/// and raises them with setSkillLayer while the unit is on the Super_FX layer.
/// </summary>
public class BuffIconOnHead : MonoBehaviour
{
	public bool gameObjectActive
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive(value);
		}
	}

	public void setSkillLayer(bool isSuperFX)
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			renderer.sortingLayerName = isSuperFX ? "Super_FX" : "FX";
		}
	}
}
