/*
 * Fills one list row for a hero skill: the icon, description, level, gold cost, the icon of the
 * item that pays for the level-up, and the rank that unlocks the skill. It then sets the lock
 * panels and greys the plus button. SetInformation stores the hero and the skill, and must run
 * before UpdateUIByType, which reads both fields and parses the cost text back from the label. The
 * upgrade button sends a request. Its success callback plays an animation, refreshes the hero
 * detail panel and rebuilds this row.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroPPassiveListPopUp_SItem : ScrollViewSingleItem
{

	public Image Picture;
    public Image skillBack;
	public Text DescriptionText;
	public Text Level;
    public Text LevelUpCost;
    public Image LevelUpResourcePic;
    public GameObject LevelBlocker;
    public GameObject LockedPanel;
    public GameObject UnLockPanel;
    public Text LockCondition;
    public GameObject LevelUpPanel;
    public Image btnPlus_Image;
    public HeroObject heroObj;

    HeroSkillDBEntity skillData;
    HeroDBEntity hero;

    public void SetInformation(HeroDBEntity hero, HeroSkillDBEntity skillData)
    {
        this.hero = hero;
        this.skillData = skillData;
        heroObj.setHero(hero);
        Picture.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
        DescriptionText.text = skillData.getDescription();
        Level.text = skillData.level.ToString();
        // The cost written here is read back by int.Parse in UpdateUIByType, so the label must
        // hold a plain integer string when that method runs.
        LevelUpCost.text = skillData.excelData.getGoldVale(skillData.level).ToString(); 

        var costItemData = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(skillData.excelData.levelUpCostItem);
        LevelUpResourcePic.sprite = ImageLoader.LoadItemPic(costItemData.itemPic);
        
        var rankID = skillData.excelData.unlockRank;
        var rankData = DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(rankID);
        LockCondition.text = rankData.getName;
        
        UpdateUIByType();
    }


    public void UpdateUIByType()
    {
        
        // Whether the skill is unlocked depends on the hero's current rank, checked against the
        // skill's unlock data.
        bool isUnlock = skillData.excelData.isUnlock(hero.rank);

        UnLockPanel.SetActive(isUnlock);
        LockedPanel.SetActive(!isUnlock);
        LevelBlocker.SetActive(!isUnlock);
        // The level-up panel is always active; when the skill is locked, LevelBlocker is turned on
        // to cover it.
        LevelUpPanel.SetActive(true);

        if (skillData.isMaxLevel(hero))
        {
            UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_GreyScale);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_Normal);
        }
        // The cost text is coloured by whether the player holds at least that many of
        // levelUpCostItem. For example, holding 500 against a cost of 300 counts as available.
        UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible(DataManager.Instance.GetPlayerData.getItemQuantity(skillData.excelData.levelUpCostItem) >= int.Parse(LevelUpCost.text.ToString()), LevelUpCost);
    }
    

    public void PanelOnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.HeroDetail, true, hero);
        // The panel switch comes first, so the detail panel is showing before its skill tab is
        // triggered.
        UI_HeroDetailPanel.Instance.skillTabButton.onClick();
    }

    public void SkillUp_OnClick()
    {
        var req = new RaiseSkillLevel_ClientRequest(hero.heroId, skillData.skillId);

        req.DoGop_AndSendRequest(skillUpSuccessAction, true);  
    }

    void skillUpSuccessAction()
    {
        var heroLevelUpAnimator = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, skillBack.gameObject, this.GetType());
        heroLevelUpAnimator.SetActive(true);
        
        UI_HeroDetailPanel.Instance.RenewDataCustom(true,false, false, false, true);
        // The row is rebuilt from the same hero and skill objects, so it shows whatever values
        // they hold after the request.
        SetInformation(hero, skillData);
    }
}
