/*
 * Serializable ranges for the four control points of a Bezier path. getBezier draws a fresh random
 * point within each range on every call and builds an OSkillBezierData from the four points.
 */
using UnityEngine;
using System;

[Serializable]//降低js版啲錯漏機會
public class OSkillRandomBezierData {
	public Vector3 p0_min;
	public Vector3 p0_max;

	public Vector3 p1_min;
	public Vector3 p1_max;
	
	public Vector3 p2_min;
	public Vector3 p2_max;
	
	public Vector3 p3_min;
	public Vector3 p3_max;

	public bool changeBySide = true;
	public bool faceDirection = true;

	public OSkillBezierData getBezier(bool isRight) {

		Vector3 p0, p1, p2, p3;

		p0 = p0_min.getRandom(p0_max);
		p1 = p1_min.getRandom(p1_max);
		p2 = p2_min.getRandom(p2_max);
		p3 = p3_min.getRandom(p3_max);

		// Mirroring depends on both changeBySide and facing, so a right-facing caster always gets
		// the raw sampled points.
		if (changeBySide && !isRight) {
			p0 = p0.undoX();
			p1 = p1.undoX();
			p2 = p2.undoX();
			p3 = p3.undoX();
		}

		return new OSkillBezierData(p0, p1, p2, p3);
	}
}
