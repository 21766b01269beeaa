/*
 * Fills one invite-reward row from a group of gift entries. The label spans the first to last
 * entry's `level`, and every image and quantity comes from the first entry's first `initGift`,
 * `conditionGift` and `coopGift` item.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using System.Collections.Generic;

public class InviteRewardSItem : MonoBehaviour
{
	public Text groupName;
	public Image initItemImage;
	public Text initItemQuantity;
	public Image conditionImage;
	public Text conditionQuantity;
	public Image backGround;
	public Text coopGiftQuantity;
	public Image coopGiftImage;

	public void setData (List<InviteGiftExcelEntity> data, Color bgColor)
	{
		// For levels 1, 2, 3 the label is "1~3" followed by the suffix; a single entry shows only
		// its own level. The data list and each gift list must be non-empty.
		if (data.Count != 1) {
			groupName.text = data [0].level + "~" + data [data.Count - 1].level + "人";
		} else {
			groupName.text = data [0].level + "人";
		}

		initItemImage.sprite = ImageLoader.LoadItemPic (data [0].initGift [0].excelData.itemPic);
		initItemQuantity.text = data [0].initGift [0].quantity.ToString ();
		conditionImage.sprite = ImageLoader.LoadItemPic (data [0].conditionGift [0].excelData.itemPic);
		conditionQuantity.text = data [0].conditionGift [0].quantity.ToString ();
		coopGiftQuantity.text = data [0].coopGift [0].quantity.ToString ();
		coopGiftImage.sprite = ImageLoader.LoadItemPic (data [0].coopGift [0].excelData.itemPic);
		backGround.color = bgColor;
	}
}
