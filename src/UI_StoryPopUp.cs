using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The battle's story popup. Show opens it for a story id and keeps the callback, which gets the
/// id once the player taps the popup closed. An id below zero means the stage has no story there,
/// so the callback runs at once and nothing is shown.
/// </summary>
public class UI_StoryPopUp : MonoBehaviour, IPointerClickHandler
{
	private int m_storyId = -1;
	private Action<int> m_finishCallback;

	public void Show(int storyId, Action<int> finishCallback)
	{
		m_storyId = storyId;
		m_finishCallback = finishCallback;
		if (storyId < 0)
		{
			finish();
			return;
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		finish();
	}

	private void finish()
	{
		Hide();
		Action<int> callback = m_finishCallback;
		m_finishCallback = null;
		if (callback != null)
		{
			callback(m_storyId);
		}
	}
}
