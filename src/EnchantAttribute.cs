/*
 * Shows one enchant attribute row: the hero's current value against a maximum as a bar and percent
 * text, with an optional change preview set through setAddValue after init.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class EnchantAttribute : MonoBehaviour {

	public Text attributeTitle;
	public Image progressBar;
	public Text progressText;
	public Text addValue;

	private float currentValue;
	private float maxValue;

	public void init(int heroId, int enchantId, AttributeType type, float value)
	{
		addValue.gameObject.SetActive(false);

		attributeTitle.text = ItemDisplayTextManager.Instance.getAttributeName(type);
		HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
		if(hero.enchantDic[enchantId].attributeDic.ContainsKey(type))
		{
			currentValue = hero.enchantDic[enchantId].attributeDic[type].param;
		}
		maxValue = value;
		// The cap is value minus 1; e.g. value 1.2 and current 0.1 give fill 0.5 and text
		// "10.000%/20.000%".
		progressBar.fillAmount = currentValue / (maxValue - 1);
		progressText.text = (currentValue * 100).ToString("F3") + "%/" + ((maxValue - 1) * 100).ToString("F3") + "%";
	}

	public void setAddValue(float value)
	{
		addValue.gameObject.SetActive(true);
		// A positive change shows green with a plus even when currentValue equals maxValue, since
		// this test comes first; a negative value keeps its own minus sign.
		if(value > 0)
		{
			addValue.text = "+" + (value * 100).ToString("F3") + "%";
			addValue.color = Color.green;
		}
		else if(value == 0 || currentValue == maxValue)
		{
			addValue.text = "--";
			addValue.color = Color.red;
		}
		else
		{
			addValue.text = (value * 100).ToString("F3") + "%";
			addValue.color = Color.red;
		}
	}
}
