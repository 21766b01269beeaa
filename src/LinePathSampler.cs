/*
 * Samples m_sampleRate evenly spaced points from m_start toward m_end, excluding the end: start 0,
 * end 8 and rate 4 give 0, 2, 4, 6. Missing transforms leave the old list in place, and a rate of
 * zero or less leaves it empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinePathSampler : MonoBehaviour {
	private List<Vector3> m_samplePoint = new List<Vector3>();
	public List<Vector3> SamplePoint {
		get { return m_samplePoint;}
	}
	[SerializeField]
	private Transform m_start;
	[SerializeField]
	private Transform m_end;
	public int m_sampleRate = 10;

	public void sampleCalculate() {
		if(m_start == null || m_end == null) {
			return;
		}
		
		Vector3 disTravel = m_end.position - m_start.position;
		if(m_sampleRate > 0) {
			disTravel /= m_sampleRate;
		}

		m_samplePoint.Clear();
		for(int i=0;i<m_sampleRate;++i) {
			m_samplePoint.Add(m_start.position + disTravel * i);
		}
	}


}
