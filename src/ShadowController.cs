using UnityEngine;

/// <summary>
/// A unit's shadow: it keeps under the unit on the ground line where the unit stood when it was
/// set up, so a flying or knocked unit leaves its shadow on the ground. It hides while the unit is
/// hidden and goes away with the unit.
/// </summary>
public class ShadowController : MonoBehaviour
{
	private BattleUnitController m_target;
	private float m_groundY;

	public void Init(BattleUnitController target)
	{
		m_target = target;
		m_groundY = target.transform.position.y;
		transform.SetParent(target.transform.parent);
		followTarget();
	}

	void LateUpdate()
	{
		if (m_target == null)
		{
			Destroy(gameObject);
			return;
		}
		followTarget();
	}

	private void followTarget()
	{
		Vector3 pos = m_target.transform.position;
		transform.position = new Vector3(pos.x, m_groundY, pos.z);
		// Shadow of a hidden unit (for example a dead hero kept in its slot) is hidden too.
		foreach (Renderer ren in GetComponentsInChildren<Renderer>())
		{
			ren.enabled = m_target.gameObject.activeInHierarchy;
		}
	}
}
