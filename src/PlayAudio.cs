using UnityEngine;

/// <summary>
/// Marks a clip that a skill prefab plays when it is spawned: m_customClip at m_volume, after
/// m_delayTime seconds. OSkillBase hands it to AudioManager.PlayClip.
/// </summary>
public class PlayAudio : MonoBehaviour
{
	public AudioClip m_customClip;
	public float m_volume = 1f;
	public float m_delayTime = 0f;
}
