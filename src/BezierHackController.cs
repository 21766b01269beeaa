/*
 * Animates one Bezier-drawn effect through a grow, hold and fade cycle. initialize records the
 * control points' world positions and the drawer's height as targets. startHack then collapses the
 * points, zeroes the height and enters START. Update grows points and height toward the targets
 * over m_startHackTime, holds them with a random height jitter for m_hackingTime, and fades the
 * height out over m_hackFadeOutTime before disabling the drawer and raising IsFinish. Offset is
 * added to every point each frame, so a caller can slide the effect while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierHackController : MonoBehaviour
{
	[SerializeField]
	private BezierDraw		m_hackPoint;
	public float			m_startHackTime = 0.25f;
	public float			m_hackingTime = 0.5f;
	public float			m_hackFadeOutTime = 0.25f;
	public Vector2			m_randomHeightRange = new Vector2( -0.5f, 0.5f );

	/// <summary>
	/// Indexed in the same order as m_bezierPoint, so the point array must keep its length after
	/// initialize.
	/// </summary>
	private List<Vector3>	m_origHackPointPos = new List<Vector3>();
	private float			m_origHeight;
	private HackState		m_state;
	private bool 			m_isFinish;
	private float			m_timeCounter;
	private Vector3			m_offset = Vector3.zero;
	
	public bool IsFinish
	{
		get
		{
			return m_isFinish;
		}
	}
	
	public HackState State
	{
		get
		{
			return m_state;
		}
	}
	
	public Vector3 Offset
	{
		get
		{
			return m_offset;
		}
		set
		{
			m_offset = value;
		}
	}
	
	public enum HackState
	{
		NONE,
		START,
		HACKING,
		END
	}

	// Use this for initialization
	void Start () 
	{
		initialize();
		startHack();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    switch ( m_state )
		{
		case HackState.NONE:
			break;
		case HackState.START:
			m_timeCounter += Time.deltaTime;
			if ( m_timeCounter >= m_startHackTime )
			{
				for ( int i = 0; i < m_hackPoint.m_bezierPoint.Length; i++ )
				{
					Vector3 _pos = m_origHackPointPos[ i ];
				
					m_hackPoint.m_bezierPoint[ i ].position = _pos + m_offset;
				}
				m_hackPoint.m_height = m_origHeight;
				m_timeCounter = 0;
				m_state = HackState.HACKING;
			}
			else
			{
				// Fraction of the grow phase, e.g. 0.1 s into 0.25 s gives 0.4, placing each point
				// 40% of the way from this object to its target.
				float rate = m_timeCounter / m_startHackTime;
				for ( int i = 0; i < m_hackPoint.m_bezierPoint.Length; i++ )
				{
					Vector3 _pos = Vector3.Lerp( this.transform.position, m_origHackPointPos[ i ], rate );
				
					m_hackPoint.m_bezierPoint[ i ].position = _pos + m_offset;
				}
				m_hackPoint.m_height = Mathf.Lerp( 0, m_origHeight, rate );
			}
			break;
		case HackState.HACKING:
			m_timeCounter += Time.deltaTime;
			if ( m_timeCounter >= m_hackingTime )
			{
				m_timeCounter = 0;
				m_state = HackState.END;
			}
			
			for ( int i = 0; i < m_hackPoint.m_bezierPoint.Length; i++ )
			{
				Vector3 _pos = m_origHackPointPos[ i ];
			
				m_hackPoint.m_bezierPoint[ i ].position = _pos + m_offset;
			}
			// Height jitters each frame around the recorded value, e.g. 2 plus a value between
			// -0.5 and 0.5.
			m_hackPoint.m_height = m_origHeight + Random.Range(m_randomHeightRange.x, m_randomHeightRange.y);
			break;
		case HackState.END:
			m_timeCounter += Time.deltaTime;
			if ( m_timeCounter >= m_hackFadeOutTime )
			{
				m_hackPoint.m_height  = 0;
				m_hackPoint.bezierDraw(1);
				m_hackPoint.enabled = false;
				m_timeCounter = 0;
				m_state = HackState.NONE;
				m_isFinish = true;
			}
			else
			{
				float rate = m_timeCounter / m_hackFadeOutTime;
				m_hackPoint.m_height  = Mathf.Lerp( m_origHeight, 0, rate );
			}
			break;
		}
	}
	
	public void initialize()
	{
	    m_origHackPointPos.Clear();
	    foreach ( Transform t in m_hackPoint.m_bezierPoint )
		{
			m_origHackPointPos.Add(new Vector3(t.position.x,t.position.y,t.position.z));
		}
		m_origHeight = m_hackPoint.m_height;
		m_hackPoint.enabled = false;
	}

	public void startHack()
	{
	    m_state = HackState.START;
		m_isFinish = false;
		m_timeCounter = 0;
		m_hackPoint.enabled = true;
		foreach ( Transform t in m_hackPoint.m_bezierPoint )
		{
			// Points are moved to their parent's origin and the height is zeroed, so the effect
			// starts from nothing before growing.
			t.localPosition = Vector3.zero;
		}
		m_hackPoint.m_height = 0;
		m_hackPoint.bezierDraw(0);
	}
}
