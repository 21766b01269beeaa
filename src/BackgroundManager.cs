using UnityEngine;

/// <summary>
/// Puts the battle background under this object. A background id's prefab lives in bundle
/// "bg" + (id / 100) as three digits, the bundle that ChangeSceneHelper loads before the battle;
/// Init() without an id keeps the scene's own m_defaultBackground.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
	private const string BACKGROUND_PATH = "Assets/Media/Ingame/Background/{0}.prefab";

	private static BackgroundManager _instance;
	public static BackgroundManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public GameObject m_defaultBackground;
	private GameObject m_currentBackground;

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void Init()
	{
		clear();
		if (m_defaultBackground != null)
		{
			m_defaultBackground.SetActive(true);
		}
	}

	public void Init(int backgroundId)
	{
		string bundleName = "bg" + (backgroundId / 100).ToString("000") + ".unity3d";
		GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(backgroundId.ToString(), BACKGROUND_PATH, bundleName);
		if (prefab == null)
		{
			Init();
			return;
		}
		clear();
		if (m_defaultBackground != null)
		{
			m_defaultBackground.SetActive(false);
		}
		m_currentBackground = (GameObject)Instantiate(prefab, transform);
	}

	private void clear()
	{
		if (m_currentBackground != null)
		{
			Destroy(m_currentBackground);
			m_currentBackground = null;
		}
	}
}
