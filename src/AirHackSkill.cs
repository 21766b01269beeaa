/*
 * Sweeps a row of Bezier hack effects horizontally from the skill's origin while ground-break
 * effects appear behind the leading one. initialize must run before startEffct: it builds the
 * hidden ground-break effects, resets the hacks and takes the sweep time from the first hack.
 * startEffct launches hackShot to start the hacks one after another. Update then moves each hack
 * every frame, reveals ground-break effects, and marks the skill finished once every hack is done
 * and no ground-break effect is still active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirHackSkill : FieldSkillEffect
{
	public List<BezierHackController> m_hacks = new List<BezierHackController>();
	[SerializeField]
	private GameObject		m_hackPrefabs;
	[SerializeField]
	private GameObject		m_landBreakPrefabs;
	public float			m_ratio = 0.05f;
	/// <summary>
	/// World-space spacing between ground-break effects; initialize creates the truncated distance
	/// divided by this, e.g. distance 20 and spacing 8 gives 2 effects.
	/// </summary>
	public float			m_landBreakDistance = 8.0f;
	public Vector3			m_landBreakPosOffset = Vector3.zero;
	
	private bool			m_isShotting;
	private float			m_totalTime;
	private float			m_timeCounter;
	private List<GameObject>m_landBreakFXs = new List<GameObject>();
	private int				m_currentLandBreakNumber;

	void Update()
	{
		if ( m_isShotting )
		{
			// Either check below can clear this, and while it stays false the skill keeps running.
			bool isFinish = true;
			
			foreach ( BezierHackController _hack in m_hacks )
			{
				if ( _hack.IsFinish == false )
				{
					isFinish = false;
					break;
				}
			}
			
			foreach ( GameObject _fire in m_landBreakFXs )
			{
				if ( _fire.activeSelf )
				{
					isFinish = false;
					break;
				}
			}
		
			m_isFinish = isFinish;
			m_isShotting = !m_isFinish;
			
			m_timeCounter += Time.deltaTime;
			
			for ( int i = 0; i < m_hacks.Count; i++ )
			{
			    BezierHackController _hack = m_hacks[ i ];
				// Each hack lags by m_ratio times its index, so with ratio 0.05, total time 1 and
				// 0.5 s elapsed, hack 2 sits at 0.4 of the distance; Lerp clamps, so a negative
				// lag holds at 0.
				float distanceOffset = Mathf.Lerp(0,m_distance,(m_timeCounter - m_ratio*i)/m_totalTime);
				if ( m_isFacingRight )
					_hack.Offset = new Vector3( distanceOffset, 0, 0 );
				else
					_hack.Offset = new Vector3( -distanceOffset, 0, 0 );
					
				if ( i == 0 )
				{
					// Number of effects the first hack has reached, e.g. offset 17 with spacing 8
					// truncates to 2, plus 1 gives 3.
					int landBreakNumber = (int)(distanceOffset / m_landBreakDistance) + 1;
					// A count past the end is lowered to Count - 1 so the reveal loop indexes
					// inside the list.
					if ( landBreakNumber > m_landBreakFXs.Count ) landBreakNumber = m_landBreakFXs.Count - 1;
					
					if ( landBreakNumber > m_currentLandBreakNumber )
					{
						// Effects are revealed only while the leader is starting or hacking, and a
						// jump over several spacings in one frame reveals all of them.
						if ( _hack.State == BezierHackController.HackState.START || _hack.State == BezierHackController.HackState.HACKING )
						{
							for ( int j = m_currentLandBreakNumber; j < landBreakNumber; j++ )
							{
								m_landBreakFXs[ j ].SetActive( true );
							}
							m_currentLandBreakNumber = landBreakNumber;
						}
					}
				}
			}
		}
	}

	IEnumerator hackShot()
	{
		foreach ( BezierHackController _hack in m_hacks )
		{
			_hack.gameObject.SetActive( true );
			_hack.startHack();
			if ( m_ratio > 0 ) yield return new WaitForSeconds(m_ratio);
		}
		
		yield return null;
	}

	#region implemented abstract members of FieldSkillEffect
	public override void initialize ()
	{
	    if ( !m_isFacingRight )
		{
			this.transform.localScale = new Vector3( -this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z );
		}
		
		int fxNumber = ((int)(m_distance / m_landBreakDistance));
		
		for ( int i = 0; i < fxNumber; i++ )
		{
			GameObject _fx = Instantiate( m_landBreakPrefabs ) as GameObject;
			_fx.transform.SetParent( this.transform );
			if ( m_isFacingRight )
			{
				_fx.transform.position = new Vector3( this.transform.position.x + m_landBreakDistance * i + m_landBreakPosOffset.x,
													     this.transform.position.y + m_landBreakPosOffset.y,
													     this.transform.position.z + m_landBreakPosOffset.z );
			}
			else
			{
				_fx.transform.position = new Vector3( this.transform.position.x - m_landBreakDistance * i - m_landBreakPosOffset.x,
													     this.transform.position.y + m_landBreakPosOffset.y,
													     this.transform.position.z + m_landBreakPosOffset.z );
				_fx.transform.localScale = new Vector3( -_fx.transform.localScale.x, _fx.transform.localScale.y, _fx.transform.localScale.z );
			}
			_fx.SetActive( false );
			m_landBreakFXs.Add( _fx );
		}
	
	    foreach( BezierHackController _hack in m_hacks )
		{
			_hack.initialize();
			_hack.gameObject.SetActive( false );
		}

		// Sweep time is the first hack's start, hacking and fade-out times added, e.g. 0.25 + 0.5
		// + 0.25 = 1 second with the defaults.
		m_totalTime = 0;
		m_totalTime += m_hacks[0].m_startHackTime;
		m_totalTime += m_hacks[0].m_hackingTime;
		m_totalTime += m_hacks[0].m_hackFadeOutTime;
		
		m_isFinish = false;
		m_isShotting = false;
	}

	public override void startEffct ()
	{
		if ( m_isShotting == false )
		{
			m_isShotting = true;
			m_timeCounter = 0;
			m_currentLandBreakNumber = 0;
	
			foreach( BezierHackController _hack in m_hacks )
			{
				_hack.Offset = Vector3.zero;
			}

			StartCoroutine( hackShot() );
		}
	}
	#endregion
}
