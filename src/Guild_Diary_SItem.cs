/*
 * A guild diary list row with two modes: a day header that shows a given string, or a normal entry
 * that shows the diary's full text. Each Init overload toggles which child object is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class Guild_Diary_SItem : ScrollViewSingleItem
{
	//Inspector Varibles
	public GameObject dayObj;
	public GameObject normalObj;
	public Text dayStringText;
	public Text normalText;

	//Inspector Functions
	public void Init(GuildDiaryDBEntity diary)
	{
		dayObj.SetActive(false);
		normalObj.SetActive(true);

		this.normalText.text = diary.GetFullString();
	}

	public void Init(string dayString)
	{
		dayObj.SetActive(true);
		normalObj.SetActive(false);

		this.dayStringText.text = dayString;
	}
}
