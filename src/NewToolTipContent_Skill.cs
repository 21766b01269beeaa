using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of one hero skill: its icon, name, level and the description with the values of that
/// level.
/// </summary>
public class NewToolTipContent_Skill : NewToolTipContent
{
    public Image imgSkillIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtDescription;

    public HeroSkillDBEntity skill;

    public override void refresh()
    {
        if (skill == null || skill.excelData == null)
        {
            return;
        }
        imgSkillIcon.sprite = ImageLoader.LoadSkillPicture(skill.excelData.skillIcon);
        txtName.text = skill.excelData.getName;
        txtLevel.text = "Lv." + skill.level.ToString();
        txtDescription.text = skill.getDescription();
    }
}
