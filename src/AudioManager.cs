using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. m_audioSource plays the background music; each
/// sound effect gets its own AudioSource on this object. audioDataList, set on the prefab, names
/// the clip of each PlayAudioType and fills audioDataTable. Music plays only while the player's
/// BGM setting is on, and sound effects only while the sound setting is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
	[Serializable]
	public class AudioData
	{
		public PlayAudioType audioType;
		public AudioClip audioClip;
	}

	private static AudioManager _instance;
	public static AudioManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public AudioSource m_audioSource;
	public List<AudioData> audioDataList = new List<AudioData>();
	public Dictionary<PlayAudioType, AudioData> audioDataTable = new Dictionary<PlayAudioType, AudioData>();

	void Awake()
	{
		_instance = this;
		foreach (AudioData data in audioDataList)
		{
			if (!audioDataTable.ContainsKey(data.audioType))
			{
				audioDataTable.Add(data.audioType, data);
			}
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	private bool isSoundOn
	{
		get
		{
			return DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn;
		}
	}

	private bool isBGMOn
	{
		get
		{
			return DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isBGMOn;
		}
	}

	public void PlayBGM(PlayAudioType audioType, bool loop = true, float volume = 1f, float delayTime = 0f)
	{
		if (!isBGMOn || !audioDataTable.ContainsKey(audioType))
		{
			return;
		}
		m_audioSource.clip = audioDataTable[audioType].audioClip;
		m_audioSource.loop = loop;
		m_audioSource.volume = volume;
		m_audioSource.PlayDelayed(delayTime);
	}

	public void StopBGM()
	{
		m_audioSource.Stop();
	}

	public void SetBGMPlaybackSpeed(float speed)
	{
		m_audioSource.pitch = speed;
	}

	public void PlayDefaultClip(PlayAudioType audioType, float volume = 1f)
	{
		if (audioDataTable.ContainsKey(audioType))
		{
			PlayClip(audioDataTable[audioType].audioClip, volume, 0f);
		}
	}

	public void PlayClip(AudioClip clip, float volume, float delayTime)
	{
		if (!isSoundOn || clip == null)
		{
			return;
		}
		StartCoroutine(playOneShot(clip, volume, delayTime));
	}

	IEnumerator playOneShot(AudioClip clip, float volume, float delayTime)
	{
		if (delayTime > 0f)
		{
			yield return new WaitForSeconds(delayTime);
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		yield return new WaitForSeconds(clip.length);
		Destroy(source);
	}
}
