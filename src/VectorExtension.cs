using UnityEngine;

/// <summary>
/// Vector helpers for skills: a random point between two corners, a mirror on X for a unit
/// facing left, and a Vector2 lifted to a Vector3 on z = 0.
/// </summary>
public static class VectorExtension
{
	/// <summary>
	/// Each component is drawn on its own between min and max.
	/// </summary>
	public static Vector2 getRandom(this Vector2 min, Vector2 max)
	{
		return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
	}

	public static Vector3 getRandom(this Vector3 min, Vector3 max)
	{
		return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
	}

	public static Vector2 undoX(this Vector2 vector)
	{
		return new Vector2(-vector.x, vector.y);
	}

	public static Vector3 undoX(this Vector3 vector)
	{
		return new Vector3(-vector.x, vector.y, vector.z);
	}

	public static Vector3 vector2ToVector3(this Vector2 vector)
	{
		return new Vector3(vector.x, vector.y, 0f);
	}
}
