/*
 * Four gizmo shapes: wire and solid forms of a sphere and of a cube.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
