/*
 * Plays a list of text lines as animated prefabs under a parent, one every delayTime seconds.
 * About 0.6 seconds after the last line, it shows rank-up info on the hero detail panel. The
 * static Play copies the list into a queue and runs the sequence on the singleton instance,
 * stopping any earlier sequence first so only one plays at a time. Stop cancels it. Nothing plays
 * until an instance has run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HeroRaiseAnimationPlayer : MonoBehaviour {

	public delegate IEnumerator PlayAnimationCoroutine(Queue<string> contentList, float delayTime, GameObject parent);

	/// <summary>
	/// Keeps the running enumerator so Stop can pass it to StopCoroutine.
	/// </summary>
	public static IEnumerator AnimationCoroutine;

	private static HeroRaiseAnimationPlayer m_instance;

	public static HeroRaiseAnimationPlayer Instance
	{
		get
		{
			return m_instance;
		}
	}

	public static void Play(List<string> contentList, float delayTime, GameObject parent)
	{
		if (contentList == null || contentList.Count == 0) 
		{
			return;
		}

		Queue<string> queue = new Queue<string> ();
		for (int i = 0; i < contentList.Count; i++) 
		{
			queue.Enqueue(contentList[i]);
		}

		playRecordCoroutine(queue, delayTime, parent);
	}

	/// <summary>
	/// Consumes the queue it is given. Each line gets a fresh prefab with the "Start" animator
	/// trigger, if it has an Animator.
	/// </summary>
	public static IEnumerator PlayCoroutine(Queue<string> contentList, float delayTime, GameObject parent)
	{
		while (contentList.Count > 0) 
		{
			string content = contentList.Dequeue();
			GameObject newObj = UI_PrefabLoader.Load (PrefabName.HeroRaiseUpAnimationText, parent, parent.GetType());
			newObj.GetComponent<Text> ().text = content;
			Animator animator = newObj.GetComponent<Animator>();
			if(animator != null)
			{
				animator.SetTrigger("Start");
			}
			yield return new WaitForSeconds(delayTime);
		}
		// Started as a separate coroutine, so a Stop after this point does not cancel the rank-up
		// display.
		Instance.StartCoroutine (Instance.playAfterTextDisapear());
		yield return null;
	}

	public IEnumerator playAfterTextDisapear()
	{
		yield return new WaitForSeconds (0.6f);
		UI_HeroDetailPanel.Instance.showRankUpInfo ();
	}

	private static void playRecordCoroutine(Queue<string> contentList, float delayTime, GameObject parent)
	{
		if (Instance == null) 
		{
			return;
		}
		
		if (AnimationCoroutine != null) 
		{
			Stop ();
		}

		AnimationCoroutine = PlayCoroutine(contentList, delayTime, parent);
		Instance.StartCoroutine(AnimationCoroutine);
	}

	public static void Stop()
	{
		if (Instance == null)
		{
			return;
		}
		if (AnimationCoroutine != null) 
		{
			Instance.StopCoroutine(AnimationCoroutine);
			AnimationCoroutine = null;
		}
	}
	
	/// <summary>
	/// The first instance to wake becomes the singleton, and later ones are ignored.
	/// </summary>
	void Awake()
	{
		if (m_instance == null) 
		{
			m_instance = this;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
