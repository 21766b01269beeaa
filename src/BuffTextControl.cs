using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Floats buff texts ("Attack+10%") over a unit. targetFollow keeps this object on the unit's top
/// point; queued strings are shown one every m_interval seconds as copies of textPrefab that rise
/// and are removed after m_showTime.
/// </summary>
public class BuffTextControl : MonoBehaviour
{
	public TargetFollow targetFollow = null;
	public Text textPrefab = null;
	public float m_interval = 0.3f;
	public float m_showTime = 1f;
	public float m_riseSpeed = 1f;

	private Queue<KeyValuePair<Color, string>> waitingShowString = new Queue<KeyValuePair<Color, string>>();
	private float m_intervalCounter = 0f;

	void Update()
	{
		m_intervalCounter -= Time.deltaTime;
		if (waitingShowString.Count > 0 && m_intervalCounter <= 0f)
		{
			m_intervalCounter = m_interval;
			KeyValuePair<Color, string> item = waitingShowString.Dequeue();
			if (textPrefab != null)
			{
				Text text = (Text)Instantiate(textPrefab, transform);
				text.gameObject.SetActive(true);
				text.color = item.Key;
				text.text = item.Value;
				StartCoroutine(showText(text));
			}
		}
	}

	public void addOneString(Color color, string str)
	{
		waitingShowString.Enqueue(new KeyValuePair<Color, string>(color, str));
	}

	IEnumerator showText(Text text)
	{
		float timeCounter = 0f;
		while (timeCounter < m_showTime && text != null)
		{
			text.transform.localPosition += Vector3.up * m_riseSpeed * Time.deltaTime;
			timeCounter += Time.deltaTime;
			yield return null;
		}
		if (text != null)
		{
			Destroy(text.gameObject);
		}
	}
}
