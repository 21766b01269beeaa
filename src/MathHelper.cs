using UnityEngine;

/// <summary>
/// Angles in degrees, counter-clockwise from the positive X axis, to and from 2D directions.
/// </summary>
public static class MathHelper
{
	/// <summary>
	/// The unit vector pointing at the given angle: 90 gives (0, 1).
	/// </summary>
	public static Vector2 vector2OfDegree(float degree)
	{
		float radian = degree * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
	}

	/// <summary>
	/// The angle of the vector, from -180 to 180: (0, 1) gives 90.
	/// </summary>
	public static float degreeOfVector2(Vector2 vector)
	{
		return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
	}
}
