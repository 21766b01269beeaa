// Stand-in for the Google Analytics plugin's GoogleAnalyticsV4 and EventHitBuilder, as the game's
// build of the plugin is called (screens and events with dimension and metric dictionaries keyed by
// the game's DimensionName and MetricName): records nothing and sends nothing.
using System.Collections;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	private static GoogleAnalyticsV4 s_instance;

	/// <summary>The scene's tracker; one is made on first use, as the game's first scene held one.</summary>
	public static GoogleAnalyticsV4 instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("GAv4");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<GoogleAnalyticsV4>();
			}
			return s_instance;
		}
	}

	protected void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
	}

	public void LogScreen(string title, IDictionary dimensions = null, IDictionary metrics = null)
	{
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value, IDictionary dimensions = null, IDictionary metrics = null)
	{
	}
}

/// <summary>Named only (a list of hits waiting to be sent, which stays empty).</summary>
public class EventHitBuilder
{
}
