/*
 * Makes this RectTransform follow a target's local position along one axis, scaled by m_slowRate.
 * For example, a rate of 0.5 and a target x of 200 place this object at x 100. The position is
 * copied only on frames where the target had not moved the frame before. So while the target keeps
 * moving, this object holds still, and it catches up once the target stops. If no target is set at
 * Start, the component stays inactive.
 */
using UnityEngine;

public class FollowScrollViewSlowly : MonoBehaviour {

	private enum TargetStatus
	{
		Moving,
		Stop
	}

	public GameObject m_followTarget;
	public float m_slowRate;
	public ScrollType scrollType;


	private RectTransform rectTransfrom;
	private TargetStatus targetStatus = TargetStatus.Stop;
	private Vector3 targetPreviousPos = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		if (m_followTarget == null) 
		{
			return;
		}

		rectTransfrom = gameObject.GetComponent<RectTransform> ();
		targetPreviousPos = m_followTarget.GetComponent<RectTransform> ().localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_followTarget == null) 
		{
			return;
		}

		Vector3 targetPos = m_followTarget.GetComponent<RectTransform> ().localPosition;
		// targetStatus still reflects the previous frame's comparison here. It is updated below,
		// after the position is applied.
		if (m_followTarget != null && targetStatus == TargetStatus.Stop) {
			
			if(scrollType == ScrollType.Horizontal)
			{				
				rectTransfrom.localPosition = new Vector3 (targetPos.x * m_slowRate, rectTransfrom.localPosition.y, rectTransfrom.localPosition.z);
			}
			else if (scrollType == ScrollType.Vertical)
			{
				rectTransfrom.localPosition = new Vector3 (rectTransfrom.localPosition.x, targetPos.y * m_slowRate, rectTransfrom.localPosition.z);
			}
		}

		if (targetPos == targetPreviousPos) 
		{
			targetStatus = TargetStatus.Stop;
		}
		else
		{
			targetStatus = TargetStatus.Moving;
		}
		targetPreviousPos = targetPos;
	}
}
