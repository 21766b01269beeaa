using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Tooltip of one hero or item attribute: its icon and its name.
/// </summary>
public class NewToolTipContent_Attribute : NewToolTipContent
{
    public Image imgAttributeIcon;
    public Text txtAttributeName;

    public AttributeType attributeType;

    public override void refresh()
    {
        FightPowerExcelEntity excelAttr = FightPowerExcelManager.Instance.GetDataByID(attributeType);
        if (excelAttr == null)
        {
            return;
        }
        imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(excelAttr.pic);
        txtAttributeName.text = excelAttr.getName;
    }
}
