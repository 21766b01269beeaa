/*
 * Shows one awakening condition's title and text, with the check mark active only when it is met.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;


public class AwakenConditionObject : MonoBehaviour
{
	public Text title;
	public Text content;
	public GameObject check;

	public void setData(string title, string content, bool isAccomplished)
	{
		this.title.text = title;
		this.content.text = content;

		if (isAccomplished)
		{
			check.SetActive(true);
		}
		else
		{
			check.SetActive(false);
		}
	}
}
