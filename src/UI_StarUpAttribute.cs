/*
 * Fills one row of the star-up comparison for the attribute chosen by attrType. It shows the star
 * ratio before and after the upgrade, and the gain in the attribute's total value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_StarUpAttribute : MonoBehaviour
{
    public Text txtTitle;
    public Text txtFromValue;
    public Text txtToValue;
    public Text txtAddTitle;
    public Text txtAddValue;

    public AttributeType attrType = AttributeType.Life;

    public void setData(HeroDBEntity fromHero, HeroDBEntity toHero)
    {
        txtTitle.text = PanelContentExcelManager.GetContentText("HeroStar_Ratio_" + attrType.ToString());
        var before = 0f;
        // A star with no entry for this attribute counts as 0.
        if (fromHero.starEntity.levelAttribute.ContainsKey(attrType))
        {
            before = fromHero.starEntity.levelAttribute[attrType];
        }

        // The ratio is shown times ten with one decimal place, so 0.15 shows as 1.5.
        txtFromValue.text = (before * 10).ToString("0.0");
        var after = 0f;
        if (toHero.starEntity.levelAttribute.ContainsKey(attrType))
        {
            after = toHero.starEntity.levelAttribute[attrType];
        }

        txtToValue.text = (after * 10).ToString("0.0");
        var IDex = FightPowerExcelManager.Instance.GetDataByID(attrType);
        txtAddTitle.text = IDex.getName;
        var beforeAdd = fromHero.getHeroAttributes().getSingleAttr(attrType).totalValue;
        var afterAdd = toHero.getHeroAttributes().getSingleAttr(attrType).totalValue;
        // Shown as a whole number: totals of 120.4 and 131.0 show 11.
        txtAddValue.text = (afterAdd - beforeAdd).ToString("0");

    }
}
