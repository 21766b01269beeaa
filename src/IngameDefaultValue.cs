/*
 * Static readonly bounds for damage and for the critical, hit, block and penetrate rates, so every
 * caller reads one shared set of limits and midpoints.
 */
using UnityEngine;

public static class IngameDefaultValue {
	public static readonly float MinBaseDagamge = 1f;
	public static readonly float MaxDamageReduce = 100f;
	public static readonly float MaxDamageAdditive = 25f;

	public static readonly float MiddleCriticalRate = 10f;
	public static readonly float MaxCriticalRate = 80f;
	public static readonly float MinCriticalRate = 0f;

	/// <summary>
	/// Hit rate runs from 20 to 100, so its floor is above zero, unlike the critical, block and
	/// penetrate floors of 0.
	/// </summary>
	public static readonly float MinHitRate = 20f;
	public static readonly float MiddleHitRate = 90f;
	public static readonly float MaxHitRate = 100f;

	public static readonly float MaxBlockedRate = 80f;
	public static readonly float MinBlockedRate = 0f;

	public static readonly float MaxPenetrateRate = 80f;
	public static readonly float MinPenetrateRate = 0f;

	public static readonly float CriticalMultiplyBaseValue = 100f;
}
