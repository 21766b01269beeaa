using System;
using UnityEngine;
using Dorvimex.Game.Utilities;

/// <summary>
/// The stretch of the battle line, from minX to maxX, on which the units of one formation row
/// (ingamePosition) stand. getPosition spreads count units evenly over it; a single unit stands in
/// the middle.
/// </summary>
[Serializable]
public class IngamePositionRange
{
	public IngamePosition ingamePosition;
	public float minX;
	public float maxX;

	public float getPosition(int index, int count)
	{
		if (count <= 1)
		{
			return (minX + maxX) / 2f;
		}
		return Mathf.Lerp(minX, maxX, (float)index / (count - 1));
	}
}
