/*
 * Keeps a streak count of consecutive picks of the same gem in coop fights and shows it as a gem
 * icon with an "x N" label. GetNowCombo returns that count only for the gem in the current streak,
 * and 0 for any other.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemComboController : MonoBehaviour {

	public GameObject content;
	public Image gemImage;
	public Text comboText;

	private int nowCombo;
	private int nowGemIndex = -1;

	private static GemComboController _instance;
	public static GemComboController Instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
		nowGemIndex = -1;
		nowCombo = 0;
		content.SetActive (false);
	}

	void OnDestroy() {
		_instance = null;
	}

	public void AddGemCombo(int gemIndex) {
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight) {
			// An index of -1 hides the panel but still starts a new streak, so UpdateUI then skips
			// the sprite lookup.
			content.SetActive (gemIndex != -1);
			if (gemIndex != nowGemIndex) {
				nowCombo = 1;
				nowGemIndex = gemIndex;
			} else {
				nowCombo++;
			}
			UpdateUI ();
		}
	}

	void UpdateUI() {
		comboText.text = "x " + nowCombo;
		if (nowGemIndex >= 0) {
			gemImage.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS [nowGemIndex];
		}
	}

	public int GetNowCombo(int charIndex) {
		if (nowGemIndex == charIndex) {
			return nowCombo;
		}
		return 0;
	}
}
