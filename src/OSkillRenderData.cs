/*
 * Serializable holder for a list of Unity renderers, empty by default.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]//降低js版啲錯漏機會
public class OSkillRenderData {
	public List<Renderer> renderers = new List<Renderer>();
}
