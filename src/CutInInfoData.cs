/*
 * Fills a cut-in panel from a monster table row. The monster's title, name, description and role
 * go into four text fields. Its skill is then looked up by skillId to show the skill icon, the
 * skill name and a description built from a level 1 skill entity.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;

using MonsterExcelEntity = Dorvimex.Game.Entity.MonsterExcelEntity;
using HeroSkillDBEntity = Dorvimex.Game.Entity.HeroSkillDBEntity;
using HeroSkillExcelEntity = Dorvimex.Game.Entity.HeroSkillExcelEntity;

public class CutInInfoData : MonoBehaviour
{
    public UnityEngine.UI.Text cTitle;
    public UnityEngine.UI.Text cName;
    public UnityEngine.UI.Text cDesc;
    public UnityEngine.UI.Text cRolePostion;

    public UnityEngine.UI.Image skillImage;
    public UnityEngine.UI.Text skillName;
    public UnityEngine.UI.Text skillDesc;

    public void init(MonsterExcelEntity monsterData)
    {
        cTitle.text = monsterData.characterTitle;
        cName.text = monsterData.getName;
        cDesc.text = monsterData.charactDesc;
        cRolePostion.text = monsterData.rolePosition;

        // skillEx is used below without a check, so monsterData.skillId must resolve to a skill
        // row.
        HeroSkillExcelEntity skillEx = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(monsterData.skillId);
        // This temporary level 1 entity exists only so getDescription can build the skill text for
        // this monster.
        HeroSkillDBEntity skillDBData = new HeroSkillDBEntity()
        {
            heroId = monsterData.id,
            skillId = monsterData.skillId,
            level = 1,
        };
        skillImage.sprite = ImageLoader.LoadSkillPicture(skillEx.skillIcon);
        skillName.text = skillEx.getName;
        skillDesc.text = skillDBData.getDescription();
    }

}
