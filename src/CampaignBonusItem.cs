/*
 * Shows a campaign stage's chapter background and difficulty text, plus a hero preview when the
 * first clear-bonus item grants a hero.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

public class CampaignBonusItem : MonoBehaviour
{
    public Text powerRange;
    public Image stageImage;
    public RealHeroObject heroObject;

    public void init(CampaignStageExcelEntity data)
    {
        stageImage.sprite = ImageLoader.LoadChapterBackground(data.getChapterExcelEntity.bgPic);
        powerRange.text = data.getChapterExcelEntity.difficulty;

        // At least one bonus item must exist. Its ItemHero base value serves as the hero id, and
        // the preview hero gets 0 exp, rank 1 and the table's starting star. Otherwise heroObject
        // is left unchanged.
        if(data.clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
        {
            int heroId = data.clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
            HeroExcelEntity heroExcel = HeroExcelManager.Instance.GetDataByID(heroId);
            HeroDBEntity heroDB = new HeroDBEntity();
            heroDB.heroId = heroId;
            heroDB.exp = 0;
            heroDB.rank = 1;
            heroDB.star = heroExcel.startingStar;

            heroObject.setData(heroDB);
        }
    }
}
