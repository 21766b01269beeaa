/*
 * Averages the frame rate over fixed time windows and writes it to this object's Text, coloured by
 * threshold.
 */
using UnityEngine;
using UnityEngine.UI;


public class FrameRateInfo : MonoBehaviour
{
	public bool m_isUIShow = true;
	public float m_updateInterval = 0.5f;

	private float m_accum;
	private int m_frames;
	private float m_timeleft;

	private Text m_fps;

	// Use this for initialization
	void Start ()
	{
		m_fps = GetComponent<Text>();
		if (m_fps) 
		{
			m_fps.color = Color.green;
		}


		m_timeleft = m_updateInterval;
	}

	// Update is called once per frame
	void Update ()
	{

		m_timeleft -= Time.deltaTime;
		// Adds one per-frame rate scaled by timeScale. Over a 0.5 s window of 30 frames at about
		// 60 fps, the average comes to about 60.
		m_accum += Time.timeScale/Time.deltaTime;
		++m_frames;

		if( m_timeleft <= 0.0 )
		{
			float fps = m_accum / m_frames;
			string format = string.Format("FPS : {0:F2}",fps);

			if (m_isUIShow)
			{
				if (m_fps)
				{
					m_fps.text = format;
					// Below 10 shows red, 10 up to just under 30 shows yellow, and 30 or more
					// shows green.
					if (fps < 10)
					{
						m_fps.color = Color.red;
					}
					else if (fps < 30)
					{
						m_fps.color = Color.yellow;
					}
					else
					{
						m_fps.color = Color.green;
					}
				}
			}

			// Resetting all three counters starts a fresh window, and the text stays unchanged
			// until that window ends.
			m_timeleft = m_updateInterval;
			m_accum = 0.0f;
			m_frames = 0;
		}
	}
}
