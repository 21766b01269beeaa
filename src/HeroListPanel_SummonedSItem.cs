/*
 * Fills one scroll-list card for a hero the player owns, or for a placeholder built from table
 * data when the hero is not owned. setHero looks the hero up in the player data and draws
 * portrait, frame, element, name, fight power and level. It also sizes the star-up soul chip bar
 * and, in display mode, decides the red reminder dot from each equipment slot's getEquipStatus
 * plus a star-up check. UpdateShowType picks the normal or fight-power layout from the panel
 * singleton's current mode and needs heroExcel already set by setHero. The reminder result is both
 * shown and returned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroListPanel_SummonedSItem : ScrollViewSingleItem
{
    /// <summary>
    /// Same four states as the single-slot item's enum; getEquipStatus produces them here.
    /// </summary>
    public enum EquipStatus
    {
        Equip,
        Green,
        Yellow,
        None,
    }

    /// <summary>已召喚</summary>
    public enum HeroState
    {
        Summoned,
        NotSummoned,
        UsingItem,
    }

    /// <summary>
    /// Set at the start of setHero and read later by UpdateShowType for the rarity background.
    /// </summary>
    public HeroExcelEntity heroExcel;

    public Image HeroPic;
    public Image Frame;
    public Image Star;
    /// <summary>
    /// One image per equipment slot, filled in the order equipItemDict enumerates; slots beyond
    /// this list's count are neither drawn nor counted for the reminder.
    /// </summary>
    public List<Image> equipImages = new List<Image>();

    public GameObject SummonedPanel, reminder;

    /// <summary>屬性Icon</summary>
    public Image elementType;

    public Text evoSoulChip;
    public GameObject evoBar;

    public Text Level;
    public Image bgImage;
    public Image starBack;
    public Material blingMat, rainbowMat, SoulChipBarEffectMaterial;

    public GameObject normalTypeObj, fightPowerTypeObj;

    public Text fightPowerText;
    public Text nameText;

    public Image awakenSign;

    public HeroListPanel_SummonedSItem()
    {

    }

    /// <summary>
    /// Returns whether the reminder dot is on. Passing false for displayMode marks the card as used
    /// for item selection and keeps the dot off.
    /// </summary>
    public bool setHero(HeroExcelEntity heroExcel, bool displayMode = true)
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
            // Placeholder with rank 1, zero exp and the table's starting star, so the rank, level
            // and frame lookups below still resolve for a hero the player lacks; it stays local
            // and is not added to the player data.
            HeroDBEntity _hero = new HeroDBEntity();
            _hero.heroId = heroExcel.id;
            _hero.rank = 1;
            _hero.exp = 0;
            _hero.star = heroExcel.startingStar;

            hero = _hero;
            isSummoned = false;
        }

        reminder.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("RedSpot");                            // 小紅點

        // 英雄卡片相關顯示
        HeroPic.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);                                    // 英雄頭像
        Frame.sprite = ImageLoader.LoadHeroIcon(hero.rankDataEntity.framePic);                                  // 星級外框
        elementType.sprite = ImageLoader.LoadHeroIcon(hero.heroExcelEntity.elementType + "Icon");               // 屬性Icon
        starBack.sprite = ImageLoader.LoadHeroIcon("StarBackSR");                                               // 星星底圖
        nameText.text = hero.heroExcelEntity.getName;
        // Fight power is rounded to the nearest integer for display.
        fightPowerText.text = Mathf.RoundToInt(hero.getFightPower(DataManager.Instance.GetPlayerData, false)).ToString();   // 戰力
        // Placed after heroExcel is assigned because UpdateShowType reads its rarity.
        UpdateShowType();

        Level.text = "Lv." + hero.levelData.level;                                                              // 顯示英雄等級
        if (Star != null) Star.sprite = ImageLoader.LoadHeroStar(hero.star, false);                             // 星數

        // Display Soulchip and Evo Bar       
        int nowOwnSoulChip = DataManager.Instance.GetPlayerData.getItemQuantity(heroExcel.soulGemItemId);
        // The cost of the next star is looked up by the hero's current star.
        int evoCost = HeroStarPriceExcelManager.Instance.GetDataByID(hero.star).addStarPrice;
        float barFillAmout = (float)nowOwnSoulChip / (float)evoCost;
        // Example: owning 30 chips against a cost of 60 gives 0.5 and a 41-unit bar. Owning 60 or
        // more switches to the green effect bar and caps the fill at 1, so the bar never passes 82
        // units.
        if (nowOwnSoulChip >= evoCost)
        {// 消耗數量是否足夠
            evoBar.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("main_bar_green");
            evoBar.GetComponent<Image>().material = SoulChipBarEffectMaterial;
            evoSoulChip.text = PanelContentExcelManager.GetContentText("HeroList_AbleToEvo");
            barFillAmout = 1;
        }
        else
        {
            evoBar.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("main_bar_blue");
            evoBar.GetComponent<Image>().material = null;
            evoSoulChip.text = nowOwnSoulChip + "/" + evoCost;
        }
        // Width is fill times 82; height is kept as it was.
        evoBar.GetComponent<RectTransform>().sizeDelta = new Vector2(barFillAmout * 82f, evoBar.GetComponent<RectTransform>().sizeDelta.y);

        // Display It's Awaken Tier
        if (awakenSign != null)
        {
            // Fill is the tier out of three, and x moves left 8 per tier: tier 1 sits at 16, tier
            // 2 at 8, tier 3 at 0.
            awakenSign.fillAmount = hero.awakenTier / 3f;
            awakenSign.gameObject.transform.localPosition = new Vector3(16 - 8 * (hero.awakenTier - 1), awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
        }
        // 有無紅點

        if (displayMode)
        {
            if (isSummoned)
            {
                // 裝備顯示
                List<EquipStatus> tempList = new List<EquipStatus>();
                int counter = 0;
                foreach (var item in hero.equipItemDict)
                {
                    if (counter < equipImages.Count)
                    {

                        // A status is computed only for slots that have an image.
                        EquipStatus status = getEquipStatus(hero, item.Key, item.Value);
                        tempList.Add(status);
                        equipImages[counter].gameObject.SetActive(true);
                        if (status == EquipStatus.Green)
                        {// 有裝備可替換
                            equipImages[counter].sprite = ImageLoader.LoadEquipPic("greenPlus");
                        }
                        else if (status == EquipStatus.Yellow)
                        {// 有裝備不可替換(此裝備大於目前英雄等級)
                            equipImages[counter].sprite = ImageLoader.LoadEquipPic("yellowPlus");
                        }
                        else if (status == EquipStatus.Equip)
                        {// 英雄已有此裝備
                            equipImages[counter].sprite = ImageLoader.LoadEquipPic(item.Value.excelData.itemPic);
                        }
                        else
                        {
                            equipImages[counter].gameObject.SetActive(false);
                        }
                    }
                    counter++;
                }

                // 可換裝紅點
                if (tempList.Contains(EquipStatus.Green))
                {
                    // Any Green slot lights the dot.
                    reminderFlag = true;
                }
                else
                {
                    // Otherwise the dot lights when every collected status is Equip. TrueForAll is
                    // also true for an empty list, so a hero with no collected slots lights it
                    // too.
                    bool allEqul = tempList.TrueForAll(obj => obj == EquipStatus.Equip);
                    if (allEqul)
                    {
                        reminderFlag = true;
                    }
                }

                // 昇星紅點
                HeroStarUpGOP starUpGOP = new HeroStarUpGOP(heroExcel.id);
                // A successful star-up check lights the dot regardless of the equipment result.
                GameOPResultCode starUpResult = starUpGOP.checkStarUp(DataManager.Instance.GetPlayerData);
                if (starUpResult.IsGeneralSuccsess())
                {
                    reminderFlag = true;
                }
            }
        }

        // SItem狀態顯示，灰白色表示未召喚，英雄候選展示用
        if (displayMode)
        {
            // In display mode only summoned heroes get a state call; unsummoned ones leave the
            // card state as it was.
            if (isSummoned)
            {
                setSItemByHeroState(HeroState.Summoned, Color.white);
            }
        }
        else
        {
            setSItemByHeroState(HeroState.UsingItem, Color.white);
            reminderFlag = false;
        }

        // Dot visibility and the return value always agree.
        reminder.SetActive(reminderFlag);

        return reminderFlag;
    }

    public void UpdateShowType()
    {
        // Any show type other than Normal falls to the fight-power layout.
        UI_HeroListPanel.SItemShowType showType = UI_HeroListPanel.Instance.nowShowType;
        if (showType == UI_HeroListPanel.SItemShowType.Normal)
        {
            normalTypeObj.SetActive(true);
            fightPowerTypeObj.SetActive(false);

            // Rarity picks the banner and its material: N and R get none, SR gets the shine
            // material and UR the rainbow one. A rarity outside these four leaves the previous
            // sprite and material.
            switch (heroExcel.heroRarity)
            {
                case HeroRarity.N:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner01");                              // 標準底圖
                    bgImage.material = null;
                    break;
                case HeroRarity.R:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner03");                              // 標準底圖
                    bgImage.material = null;
                    break;
                case HeroRarity.SR:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner04");                              // 標準底圖
                    bgImage.material = blingMat;                                                            // 閃光背景
                    break;
                case HeroRarity.UR:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner05");                              // 標準底圖
                    bgImage.material = rainbowMat;                                                          // 彩光背景
                    break;
            }
        }
        else
        {
            normalTypeObj.SetActive(false);
            fightPowerTypeObj.SetActive(true);

            // Same rarity mapping, using the _3 banner variants of the fight-power layout.
            switch(heroExcel.heroRarity)
            {
                case HeroRarity.N:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner02_3");                              // 標準底圖
                    bgImage.material = null;
                    break;
                case HeroRarity.R:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner03_3");                              // 標準底圖
                    bgImage.material = null;
                    break;
                case HeroRarity.SR:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner04_3");                              // 標準底圖
                    bgImage.material = blingMat;                                                            // 閃光背景
                    break;
                case HeroRarity.UR:
                    bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner05_3");                              // 標準底圖
                    bgImage.material = rainbowMat;                                                          // 彩光背景
                    break;
            }
        }
    }

    void setSItemByHeroState(HeroState heroState, Color noSummonColor)
    {
        changeHeroPicMaterial(MaterialName.GreyScaleMat_Normal);
        SummonedPanel.gameObject.SetActive(true);
    }
    public void RenewLevelAndExpBar(string _level, float _expFillAmount)
    {
    }
    void changeHeroPicMaterial(MaterialName matName)
    {
        if (HeroPic == null) { return; }
    }
    void changeHeroPicColor(Color color)
    {
        if (HeroPic != null) { HeroPic.color = Color.white; }
    }
    /// <summary>
    /// Lets callers toggle the dot without rerunning setHero.
    /// </summary>
    public void setReminder(bool isActive)
    {
        if (isActive)
        {
            reminder.SetActive(isActive);
        }
        else
        {
            reminder.SetActive(isActive);
        }

    }


    /// <summary>
    /// Flags are checked in order: hasEquip gives Equip; otherwise other-rank equipment gives Green
    /// when canEquip is set and Yellow when it is not; otherwise None. Example: hasEquip false,
    /// hasOtherRankEq true, canEquip false returns Yellow.
    /// </summary>
    public EquipStatus getEquipStatus(HeroDBEntity heroData, int equipPos, ItemDBEntity item)
    {
        bool hasEquip;
        bool canEquip;
        bool hasOtherRankEq;

        UI_Utility.checkEquipIconStatus(heroData, equipPos, out hasEquip, out canEquip, out hasOtherRankEq);

        if (hasEquip)
        {
            return EquipStatus.Equip;
        }
        else if (hasOtherRankEq)
        {
            if (canEquip)
            {// 可穿卻沒裝備
                return EquipStatus.Green;
            }
            else
            {// 可穿卻無法穿的(階級不符)
                return EquipStatus.Yellow;
            }
        }
        else
        {// 無裝備可穿
            return EquipStatus.None;
        }
    }
}
