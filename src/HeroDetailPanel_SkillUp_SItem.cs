/*
 * One skill row in a hero's skill upgrade list. SetInformation localizes the row's texts, fills
 * the icon, name, level, gold cost and cost-item icon, and shows the rank that unlocks the skill.
 * It then stores the click action and calls UpdateUIByType. UpdateUIByType switches the lock
 * panels by hero rank, greys the plus button at max level, and colours the cost by whether the
 * player holds enough of the cost item.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;
using Dorvimex.Game.Entity;

public class HeroDetailPanel_SkillUp_SItem : ToolTipSItem
{
	
    public Image Picture;
    public Image skillBack;
    public Text Name, Level;
    public Text LevelUpCost;
    public Image LevelUpResourcePic;
    public GameObject LevelBlocker;
    public GameObject LockedPanel, UnLockPanel;
    public Text LockCondition;
    public GameObject LevelUpPanel;
    public Image btnPlus_Image;

    private OnClick m_skillUpAction;
    private HeroSkillDBEntity skillData;
	private HeroDBEntity hero;

    public void SetInformation(HeroDBEntity hero, HeroSkillDBEntity skillData, OnClick _skillUpAction)
    {
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);

		this.hero = hero;
        this.skillData = skillData;
        Picture.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
        Name.text = skillData.excelData.getName;
        Level.text = skillData.level.ToString();
        // The cost shown is the one for the skill's current level.
        LevelUpCost.text = skillData.excelData.getGoldVale(skillData.level).ToString();

        ItemExcelEntity itemData = ItemExcelManager.Instance.GetDataByID(skillData.excelData.levelUpCostItem);
        LevelUpResourcePic.sprite = ImageLoader.LoadItemPic(itemData.itemPic);

        int index = skillData.excelData.unlockRank;
        HeroRankDataExcelEntity rankData = HeroRankDataExcelManager.Instance.GetDataByID(index);

        LockCondition.text = rankData.getName;

        m_skillUpAction = _skillUpAction;
        UpdateUIByType();
    }

    /// <summary>
    /// Uses the hero and skill stored by SetInformation, so it works only after that call; it can
    /// be called again to refresh after the rank or level changes.
    /// </summary>
    public void UpdateUIByType()
    {
        bool isUnlock = this.skillData.excelData.isUnlock(hero.rank);
		
        UnLockPanel.SetActive(isUnlock);
        LockedPanel.SetActive(!isUnlock);
        LevelBlocker.SetActive(!isUnlock);

		LevelUpPanel.SetActive(true);
		if(this.skillData.isMaxLevel(hero) == true)
		{
			UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_GreyScale);
		}
		else
		{
			UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_Normal);
		}

		// The cost is read back by parsing the label text, so the label must still hold the plain
		// integer written in SetInformation; it is compared against the player's count of
		// levelUpCostItem.
		UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible(DataManager.Instance.GetPlayerData.getItemQuantity(this.skillData.excelData.levelUpCostItem) >= int.Parse(this.LevelUpCost.text.ToString()), this.LevelUpCost);
    }

    public void SkillUp_OnClick()
    {
        if(m_skillUpAction != null)
        {
            // Passes the inherited m_Index and this row's GameObject; nothing happens when no
            // action was given.
            m_skillUpAction(m_Index, this.gameObject);
        }

    }
}
