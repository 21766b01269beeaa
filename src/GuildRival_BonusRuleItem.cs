/*
 * Shows one round bonus rule: the property's icon and a localised template filled with the
 * multiplier, coloured by whether it boosts, keeps or cuts the value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

public class GuildRival_BonusRuleItem : MonoBehaviour {

	[SerializeField]
	private Image iconImage;
	[SerializeField]
	private Text ruleText;
	[SerializeField]
	private Color positiveColor;
	[SerializeField]
	private Color normalColor;
	[SerializeField]
	private Color negativeColor;

	public void SetData(string propertyId, float value)
	{
		iconImage.sprite = ImageLoader.LoadHeroIcon (HeroPropertyExcelManager.Instance.GetDataByID (propertyId).pic);
		
		string contentString = PanelContentExcelManager.GetContentText ("Guild_Rival_BonusRuleText");
		
		ruleText.text = string.Format(contentString , value.ToString());

		// The value is a multiplier: 1.2 gets positiveColor, exactly 1 gets normalColor, and 0.8
		// or any lower value gets negativeColor.
		if(value > 1)
		{
			ruleText.color = positiveColor;
		}
		else if(value == 1)
		{
			ruleText.color = normalColor;
		}
		else
		{
			ruleText.color = negativeColor;
		}
	}
}
