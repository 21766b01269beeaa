/*
 * Fills one attribute row with a name, an icon, fixed frame sprites and a formatted value, for
 * either a hero attribute or an item attribute. Both setData overloads store the attribute type,
 * which DownAction copies into the shared NewToolTip content, and UpAction closes every open
 * tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class AttributeObject : ToolTipSItem
{
    public Image imgIconBack;
    public Image imgBackground;
    public Image imgAttributeIcon;
    public Text txtAttributeName;
    public Text txtAttributeValue;

    AttributeType m_attributeType;

    string heroAttrFormat = "{0} <color=#00FF00>+{1}</color> <color=#0099FF>{2}</color>";
    string itemAttrFormat = "<color=#00FF00>+{0}</color>";

    /// <summary>
    /// Each value is rounded to an int. For example, baseValue 120.4, addValue 30.6 and a building
    /// value of 0 give "120 +31 " with an empty third part, while a building value of 5 gives "120
    /// +31 +5".
    /// </summary>
    public void setData(HeroSingleAttribute singleAttr, UnityEngine.Color bgColor)
    {
        SetAction(DownAction, UpAction);
        imgBackground.color = bgColor;
        m_attributeType = singleAttr.attributeType;

        FightPowerExcelEntity excelAttr = singleAttr.getData();
        txtAttributeName.text = excelAttr.getName;
        imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(excelAttr.pic);
        imgBackground.sprite = ImageLoader.LoadItemPic("White");
        imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");

        int baseValue = Mathf.RoundToInt(singleAttr.baseValue);
        int addValue = Mathf.RoundToInt(singleAttr.addValue);
        int valueSupport = Mathf.RoundToInt(singleAttr.valueFromGuildBuilding);

        txtAttributeValue.text = string.Format(heroAttrFormat, baseValue.ToString(), addValue.ToString(), valueSupport > 0 ? ("+" + valueSupport.ToString()) : string.Empty);
    }

	public void setData(ItemAttribute singleAttr, UnityEngine.Color bgColor, HeroDBEntity hero = null)
	{
        SetAction(DownAction, UpAction);
		imgBackground.color = bgColor;
		m_attributeType = singleAttr.attributeType;

		FightPowerExcelEntity excelAttr = singleAttr.getData();
		txtAttributeName.text = excelAttr.getName;
		imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(excelAttr.pic);
		imgBackground.sprite = ImageLoader.LoadItemPic("White");
		imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");

		// With a hero that has this attribute, baseValue acts as a percentage of the hero's total.
		// For example, 110 with a total of 500 gives (1.1 − 1) × 500 = 50, shown as "+50".
		// Otherwise the raw baseValue is shown.
		int addToHeroValue = singleAttr.baseValue;
        if(hero != null && hero.getHeroAttributes().attributes.ContainsKey(singleAttr.attributeType))
        {
            addToHeroValue = Mathf.RoundToInt((addToHeroValue * 0.01f - 1f) * hero.getHeroAttributes().attributes[singleAttr.attributeType].totalValue);
        }


		txtAttributeValue.text = string.Format(itemAttrFormat, addToHeroValue.ToString());
	}

    public void DownAction(GameObject itemObj, int index)
    {
        RectTransform rectTransform = this.GetComponent<RectTransform>();

        NewToolTipContent_Attribute content = NewToolTip.instance.getContent<NewToolTipContent_Attribute>();
        content.attributeType = m_attributeType;
        // The tooltip is anchored to this row, with Left and then CenterOfScreen passed as sides.
        NewToolTip.instance.Show(rectTransform, content, new List<ToolTipSide>() { ToolTipSide.Left, ToolTipSide.CenterOfScreen });
    }

    public void UpAction(GameObject itemObj, int index)
    {
        NewToolTip.instance.closeAll();
    }

}
