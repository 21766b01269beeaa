using UnityEngine;

/// <summary>
/// Keeps this object at m_followTarget's position plus m_followOffset. With no target the object
/// stays where it is.
/// </summary>
public class TargetFollow : MonoBehaviour
{
	public Transform m_followTarget;
	public Vector3 m_followOffset = Vector3.zero;

	void LateUpdate()
	{
		if (m_followTarget != null)
		{
			transform.position = m_followTarget.position + m_followOffset;
		}
	}
}
