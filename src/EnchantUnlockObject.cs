/*
 * Shows one enchant unlock condition as text, with a check mark visible only when isUnlock is
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class EnchantUnlockObject : MonoBehaviour {


	public Text content;
	public GameObject check;

	public void init(string content,bool isUnlock)
	{
		this.content.text = content;
		if(isUnlock)
		{
			check.SetActive(true);
		}
		else
		{
			check.SetActive(false);
		}
	}
}
