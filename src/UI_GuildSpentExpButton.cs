using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;


/// <summary>
/// Fills its label from the localized "Guild_UseGuildExp" template with value; the territory popup
/// reads value to enable or disable this button.
/// </summary>
public class UI_GuildSpentExpButton : MonoBehaviour {

	public int value;
	public Text mText;

	// Use this for initialization
	void Start () {
		mText.text = PanelContentExcelManager.GetContentText("Guild_UseGuildExp");
		mText.text = string.Format(mText.text, value.ToString());
	}
	

}
