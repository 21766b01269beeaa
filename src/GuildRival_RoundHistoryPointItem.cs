/*
 * Shows one settled line of a round: the property's icon and the winning score, tinted with the
 * colour the history row chose.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;

public class GuildRival_RoundHistoryPointItem : MonoBehaviour {


	[SerializeField]
	private Image iconImage;
	[SerializeField]
	private Text pointText;
	
	public void SetData(string propertyId, float point, Color color)
	{
		iconImage.sprite = ImageLoader.LoadHeroIcon (Dorvimex.Game.Entity.HeroPropertyExcelManager.Instance.GetDataByID (propertyId).pic);
		pointText.text = point.ToString();
		pointText.color = color;
	}
}
