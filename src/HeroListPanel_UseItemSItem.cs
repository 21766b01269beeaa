/*
 * Fills one hero card in the item-use list. Portrait, frame, element, level number, name and star
 * are always drawn; an owned hero also gets the experience bar and a rarity material on the
 * portrait. A hero the player lacks is drawn from a rank-1 placeholder and gets no exp or material
 * handling. RenewLevelAndExpBar lets callers refresh only the level and bar later without
 * rerunning setHero.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroListPanel_UseItemSItem : ScrollViewSingleItem
{
	/// <summary>已召喚</summary>
	public enum HeroState{
		Summoned,
		NotSummoned,
		UsingItem,
	}
	
	public HeroExcelEntity heroExcel;
	
	public Image HeroPic;
	public Image Frame;
	public Text Level;
	public Text Name;
	public Image Star;
    public Text txtExpAmount;
	public GameObject UsingItemPanel;
    public Image ExpBar;

    /// <summary>屬性Icon</summary>
    public Image elementType;

    public Material blingMaterial, rainbowMaterial;

    public HeroListPanel_UseItemSItem()
    {

    }

    /// <summary>
    /// Returns reminderFlag, which stays false on every path here.
    /// </summary>
    public bool setHero(HeroExcelEntity heroExcel, bool displayMode=true)
    {
        this.heroExcel = heroExcel;
        HeroDBEntity hero = null;
        bool reminderFlag = false;
        bool isSummoned = false;

        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroExcel.id))
        {// 玩家擁有此heroId
            hero = DataManager.Instance.GetPlayerData.heroDictionary[heroExcel.id];
            isSummoned = true;
        }
        else
        {// 玩家沒有此heroId(還沒有召喚出來)，則顯示剩餘召喚靈魂石
            // Placeholder with rank 1, zero exp and the starting star so the lookups resolve; it
            // is not stored.
            HeroDBEntity _hero = new HeroDBEntity();
            _hero.heroId = heroExcel.id;
            _hero.rank = 1;
            _hero.exp = 0;
            _hero.star = heroExcel.startingStar;

            hero = _hero;
            isSummoned = false;
        }

        // 英雄卡片相關顯示
        HeroPic.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);                                    // 英雄頭像
        Frame.sprite = ImageLoader.LoadHeroFrame(hero.rankDataEntity.framePic);                                  // 星級外框
        elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);               // 屬性Icon

        Level.text = hero.levelData.level.ToString();                                                           // 顯示英雄等級
        Name.text = hero.heroExcelEntity.getName;

        if (Star != null) Star.sprite = ImageLoader.LoadHeroStar(hero.star, false);                             // 星數

        // Exp rule: a hero with no next level shows the max-level text with a full bar. A hero at
        // or above the player's hero level cap shows the player-cap text, also with a full bar.
        // Otherwise exp is shown as current over needed.
        if (isSummoned)
        {// 須召喚出來才有此功能
            
            // = = = Exp = = =
            if (hero.levelData.hasNextLevel == false)
            {                
                txtExpAmount.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevel");
                ExpBar.fillAmount = 1;
            }
            else
            {
                if(hero.levelData.level >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel)
                {
                    txtExpAmount.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevelByPlayer");
                    ExpBar.fillAmount = 1;
                }
                else
                {
                    int currExp = hero.levelData.currentExp;
                    int needExp = hero.levelData.nextLevelExp;
                    // Clamped to 0..1. For example, 30 of 120 exp fills a quarter, and exp above
                    // the need still fills only to 1.
                    ExpBar.fillAmount = Mathf.Clamp01((float)currExp / (float)needExp);
                    txtExpAmount.text = currExp + "/" + needExp;
                }
                
            }

            // The component is added once and reused on later calls, before the rarity material is
            // applied to the portrait.
            if (HeroPic.gameObject.GetComponent<VertIndexAsUV1>() == null)
            {
                HeroPic.gameObject.AddComponent<VertIndexAsUV1>();
            }

            // N and R clear the material, SR gets shine and UR gets rainbow; other rarities leave
            // the current one.
            switch (hero.heroExcelEntity.heroRarity)
            {
                case HeroRarity.N:
                case HeroRarity.R:
                    HeroPic.material = null;
                    break;
                case HeroRarity.SR:
                    HeroPic.material = blingMaterial;
                    break;
                case HeroRarity.UR:
                    HeroPic.material = rainbowMaterial;
                    break;
            }
            
        }

        return reminderFlag;
    }

    void setSItemByHeroState(HeroState heroState, Color noSummonColor)
    {
            changeHeroPicMaterial(MaterialName.GreyScaleMat_Normal);
    }
    /// <summary>
    /// Each target is updated only if assigned, so a card without level text or bar still accepts
    /// the call.
    /// </summary>
    public void RenewLevelAndExpBar(string _level, float _expFillAmount)
	{
		if (Level != null)
		{
			Level.text = _level;
		}
		if (ExpBar != null)
		{
            ExpBar.fillAmount = _expFillAmount;
		}
	}
    void changeHeroPicMaterial(MaterialName matName)
    {
        if (HeroPic == null) { return; }
        Material mat = ImageLoader.LoadMaterial(matName);
        HeroPic.material = mat;
    }
    void changeHeroPicColor(Color color)
    {
        if (HeroPic != null) { HeroPic.color = Color.white; }
    }
}
