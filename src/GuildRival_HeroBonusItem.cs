/*
 * Shows a hero property's icon beside text chosen by the caller, such as the up or down label
 * built in GuildRival_Attender.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;

public class GuildRival_HeroBonusItem : MonoBehaviour {

	[SerializeField]
	private Image iconImage;
	[SerializeField]
	private Text ruleText;

	public void SetData(string propertyId, string contentString)
	{
		iconImage.sprite = ImageLoader.LoadHeroIcon (Dorvimex.Game.Entity.HeroPropertyExcelManager.Instance.GetDataByID (propertyId).pic);

		ruleText.text = contentString;
	}

}
