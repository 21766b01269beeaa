/*
 * Shows one attribute row for awakening equipment: its name, its icon, fixed frame sprites and the
 * gain that the equipment's total level adds to the attribute's base value. The attribute type
 * saved in setData is what DownAction puts into the shared tooltip, and UpAction closes all
 * tooltips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class AwakenAttributeObject : ToolTipSItem
{

    public Image imgIconBack;
    public Image imgBackground;
    public Image imgAttributeIcon;
    public Text txtAttributeName;
    public Text txtAttributeValue;

    AttributeType m_attributeType;
    string heroAttrFormat = "<color=#00FF00>+{0}</color>";

    public void setData(HeroSingleAttribute singleAttr, UnityEngine.Color bgColor, float attrValue, HeroAwakenEquipDBEntity equipData)
    {
        SetAction(DownAction, UpAction);
        imgBackground.color = bgColor;
        m_attributeType = singleAttr.attributeType;

        FightPowerExcelEntity excelAttr = singleAttr.getData();
        txtAttributeName.text = excelAttr.getName;
        imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(excelAttr.pic);
        imgBackground.sprite = ImageLoader.LoadItemPic("White");
        imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");

        // The gain is base × attrValue^totalLevel − base, rounded. For example, base 100,
        // attrValue 1.1 and totalLevel 2 give 121 − 100 = 21, shown as "+21". A totalLevel of 0
        // gives 0.
        int baseValue = Mathf.RoundToInt(singleAttr.baseValue * (float)(Math.Pow(attrValue, equipData.totalLevel)) - singleAttr.baseValue);

        txtAttributeValue.text = string.Format(heroAttrFormat, baseValue);
    }

    public void DownAction(GameObject itemObj, int index)
    {
        RectTransform rectTransform = this.GetComponent<RectTransform>();

        NewToolTipContent_Attribute content = NewToolTip.instance.getContent<NewToolTipContent_Attribute>();
        content.attributeType = m_attributeType;
        NewToolTip.instance.Show(rectTransform, content, new List<ToolTipSide>() { ToolTipSide.Left, ToolTipSide.CenterOfScreen });
    }

    public void UpAction(GameObject itemObj, int index)
    {
        NewToolTip.instance.closeAll();
    }
}
