using UnityEngine;

/// <summary>
/// The UI tutorial layer over the main screens. IsTutorial tells whether the player still takes
/// the UI tutorial; ForceCheck shows the tutorial layer (nowUI) when so and hides it otherwise,
/// and is called again whenever a panel opens or closes. resetNowUI hides the layer.
/// </summary>
public class TutorialUIManager : MonoBehaviour
{
	private static TutorialUIManager _instance;
	public static TutorialUIManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public GameObject nowUI;

	public bool IsTutorial
	{
		get
		{
			return DataManager.Instance != null && DataManager.Instance.GetPlayerData != null && DataManager.Instance.isShowUITutorial;
		}
	}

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

	public void init()
	{
		resetNowUI();
		ForceCheck();
	}

	public void ForceCheck()
	{
		if (nowUI != null)
		{
			nowUI.SetActive(IsTutorial);
		}
	}

	public void resetNowUI()
	{
		if (nowUI != null)
		{
			nowUI.SetActive(false);
		}
	}
}
