using UnityEngine;

/// <summary>
/// Draws a Bezier curve through m_lineRenderer. The control points are the positions of
/// m_bezierPoint; the inner ones are lifted by m_height, so a height of 0 gives the straight
/// chord. While enabled it redraws the whole curve every frame; bezierDraw(progress) draws the
/// curve from its start up to progress (0 to 1).
/// </summary>
public class BezierDraw : MonoBehaviour
{
	public Transform[] m_bezierPoint;
	public float m_height = 1f;
	public LineRenderer m_lineRenderer;
	public int m_segmentCount = 20;

	void Update()
	{
		bezierDraw(1);
	}

	public void bezierDraw(float progress)
	{
		if (m_lineRenderer == null || m_bezierPoint == null || m_bezierPoint.Length == 0)
		{
			return;
		}
		Vector3[] controlPoints = new Vector3[m_bezierPoint.Length];
		for (int i = 0; i < m_bezierPoint.Length; i++)
		{
			controlPoints[i] = m_bezierPoint[i].position;
			if (i > 0 && i < m_bezierPoint.Length - 1)
			{
				controlPoints[i] += Vector3.up * m_height;
			}
		}

		int count = Mathf.Max(m_segmentCount, 1) + 1;
		m_lineRenderer.positionCount = count;
		for (int i = 0; i < count; i++)
		{
			float t = progress * i / (count - 1);
			m_lineRenderer.SetPosition(i, evaluate(controlPoints, t));
		}
	}

	/// <summary>
	/// De Casteljau: repeated linear interpolation between neighbouring points.
	/// </summary>
	private static Vector3 evaluate(Vector3[] controlPoints, float t)
	{
		Vector3[] points = (Vector3[])controlPoints.Clone();
		for (int level = points.Length - 1; level > 0; level--)
		{
			for (int i = 0; i < level; i++)
			{
				points[i] = Vector3.Lerp(points[i], points[i + 1], t);
			}
		}
		return points[0];
	}
}
