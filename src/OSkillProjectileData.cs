/*
 * Serializable projectile motion data with random ranges for start velocity and acceleration. Each
 * value is sampled once, cached, and reused until ReCalculate clears the cache. Mirroring for a
 * left-facing caster is applied on return and does not change the cache. GetTimeByDistance uses
 * these cached values to estimate travel time along x.
 */
using UnityEngine;
using System;
using ProtoBuf;

[Serializable]
public class OSkillProjectileData {
	public bool changeBySide;

	public bool faceDirection;

	public Vector2 startVelocityMin = new Vector2();

	public Vector2 startVelocityMax = new Vector2();

	public Vector2 accelerationMin = new Vector2();

	public Vector2 accelerationMax = new Vector2();

	private bool isVelocityCalculate;

	private bool isAccelerationCalculate;

	private Vector3 m_startVelocityV3 = new Vector3();

	private Vector3 m_accelerationV3 = new Vector3();

	/// <summary>
	/// The next call to either getter draws a new sample.
	/// </summary>
	public void ReCalculate() {
		isVelocityCalculate = false;
		isAccelerationCalculate = false;
	}

	public Vector3 getStartVelocityV3(bool isRight) {
		if (!isVelocityCalculate) {
			Vector2 startVelocity = startVelocityMin.getRandom(startVelocityMax);
			m_startVelocityV3 = new Vector3(startVelocity.x, startVelocity.y, 0);
			isVelocityCalculate = true;
		}

		// The cache holds the right-facing value; only the returned copy has x negated.
		if (!isRight && changeBySide) {
			return new Vector3(m_startVelocityV3.x * -1, m_startVelocityV3.y, 0);
		} else {
			return m_startVelocityV3;
		}
	}

	public Vector3 getAccelerationV3(bool isRight) {
		if (!isAccelerationCalculate) {
			Vector2 acc = accelerationMin.getRandom(accelerationMax);
			m_accelerationV3 = new Vector3(acc.x, acc.y, 0);
			isAccelerationCalculate = true;
		}
			
		if (!isRight && changeBySide) {
			return new Vector3(m_accelerationV3.x * -1, m_accelerationV3.y, 0);
		} else {
			return m_accelerationV3;
		}
	}

	/// <summary>
	/// Solves distance = v·t + a·t²/2 for t along x, using right-facing values, and samples them
	/// first if they are not cached yet. Example: v = 2, a = 2, distance = 8 gives det = 36, t1 =
	/// 2, t2 = -4, so it returns 2. With zero acceleration and v at or below 0, or with no positive
	/// root, it returns 999. A negative det makes Sqrt return NaN, every comparison fails, and the
	/// result is 999.
	/// </summary>
	public float GetTimeByDistance(float distance) {
		float v0x_min, a0x_min;

		Vector3 v0 = getStartVelocityV3(true);
		v0x_min = v0.x;
		a0x_min = getAccelerationV3(true).x;
		if (a0x_min == 0) {
			if (v0x_min > 0) {
				return distance / v0x_min;
			} else {
				return 999;
			}
		} else {
			float det = v0x_min * v0x_min + 2 * a0x_min * distance;
			float t1 = (v0x_min * -1 + Mathf.Sqrt(det)) / a0x_min;
			float t2 = (v0x_min * -1 - Mathf.Sqrt(det)) / a0x_min;
			if (t1 > 0) {
				if (t2 > 0) {
					return t1 < t2 ? t1 : t2;
				}
				return t1;
			} else {
				if (t2 > 0) {
					return t2;
				}
			}
			return 999;
		}
	}
}
