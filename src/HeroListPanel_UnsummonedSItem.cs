/*
 * Fills one scroll-list card for a hero shown as not yet summoned, using the player's record if
 * one exists or a rank-1 placeholder otherwise. setHero localizes the card's texts and draws
 * portrait, frame, a dimmed element icon and the rarity banner. It then compares owned soul chips
 * with the first-summon cost to size the progress bar and, in display mode, to light the reminder
 * dot. Every path ends by loading the greyscale portrait material and showing the soul chip group.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroListPanel_UnsummonedSItem : ScrollViewSingleItem
{
    /// <summary>已召喚</summary>
    public enum HeroState
    {
        Summoned,
        NotSummoned,
        UsingItem,
    }

    public HeroExcelEntity heroExcel;

    public Image HeroPic;
    public Image Frame;
    public Image Star;
    public GameObject SoulChip, SoulChipBar;
    public Text txtSoulChipAmount;
    public GameObject reminder;

    /// <summary>屬性Icon</summary>
    public Image elementType;

    public Text unsummonHeroName;
    public Material SoulChipBarEffectMaterial;
    public Image bgImage;
    public Image starBack;

    public HeroListPanel_UnsummonedSItem()
    {

    }

    /// <summary>
    /// Returns whether the reminder dot is on. Passing false for displayMode switches to the
    /// item-use state and keeps the dot off.
    /// </summary>
    public bool setHero(HeroExcelEntity heroExcel, bool displayMode = true)
    {
        this.heroExcel = heroExcel;
        HeroDBEntity hero = null;
        bool reminderFlag = false;
        bool isSummoned = false;
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);

        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroExcel.id))
        {// 玩家擁有此heroId
            hero = DataManager.Instance.GetPlayerData.heroDictionary[heroExcel.id];
            isSummoned = true;
        }
        else
        {// 玩家沒有此heroId(還沒有召喚出來)，則顯示剩餘召喚靈魂石
            // Placeholder with rank 1, zero exp and the starting star so the rank and frame
            // lookups resolve; it stays local.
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
        elementType.sprite = ImageLoader.LoadHeroIcon(hero.heroExcelEntity.elementType + "Icon");           // 屬性Icon
        // The element icon is tinted to 70% grey on every call.
        elementType.color = new Color(.7f, .7f, .7f, 1f);
        starBack.sprite = ImageLoader.LoadHeroIcon("StarBackSR");                                               // 星星底圖
        // Unsummoned cards use the _2 banner variants and set no material; any other rarity leaves
        // the previous sprite.
        switch (hero.heroExcelEntity.heroRarity)
        {
            case HeroRarity.N:
                bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner02");
                break;
            case HeroRarity.R:
                bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner03_2");
                break;
            case HeroRarity.SR:
                bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner04_2");
                break;
            case HeroRarity.UR:
                bgImage.sprite = ImageLoader.LoadHeroIcon("Herobanner05_2");
                break;
        }
        if (Star != null) Star.sprite = ImageLoader.LoadHeroStar(hero.star, false);                             // 星數

        // = = = Display Soulchip = = =
        int nowOwnSoulChip = DataManager.Instance.GetPlayerData.getItemQuantity(heroExcel.soulGemItemId);
        // The requirement is the first-summon cost, not a star-up cost.
        int reqSoulChipAmount = hero.getHeroFirstSummonSoulGemAmount();
        float barFillAmout = (float)nowOwnSoulChip / (float)hero.getHeroFirstSummonSoulGemAmount();
        // Example: 15 of 40 chips gives 0.375 and a 33.75-unit bar. Having 40 or more shows the
        // green effect bar, the can-summon text and a full 90-unit bar.
        if (nowOwnSoulChip >= reqSoulChipAmount)
        {// 消耗數量是否足夠
            SoulChipBar.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("main_bar_green");
            SoulChipBar.GetComponent<Image>().material = SoulChipBarEffectMaterial;
            txtSoulChipAmount.text = PanelContentExcelManager.GetContentText("HeroList_AbleToSummon");
            barFillAmout = 1;
        }
        else
        {
            SoulChipBar.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("main_bar_blue");
            SoulChipBar.GetComponent<Image>().material = null;
            txtSoulChipAmount.text = nowOwnSoulChip + "/" + reqSoulChipAmount;
        }
        // Width is fill times 90; height is kept as it was.
        SoulChipBar.GetComponent<RectTransform>().sizeDelta = new Vector2(barFillAmout * 90f, SoulChipBar.GetComponent<RectTransform>().sizeDelta.y);

        // 英雄沒有被召喚出來時，顯示其名字
        unsummonHeroName.text = hero.heroExcelEntity.getName;

        // 有無紅點
        if (displayMode)
        {
            // Same condition as the green bar, so the dot means the hero can be summoned now.
            if (nowOwnSoulChip >= hero.getHeroFirstSummonSoulGemAmount())
            {
                reminderFlag = true;
            }
        }

        // SItem狀態顯示，灰白色表示未召喚，英雄候選展示用
        if (displayMode)
        {
            setSItemByHeroState(HeroState.NotSummoned, Color.white);
        }
        else
        {
            setSItemByHeroState(HeroState.UsingItem, Color.white);
            reminderFlag = false;
        }

        reminder.SetActive(reminderFlag);

        return reminderFlag;
    }

    /// <summary>
    /// The greyscale portrait material and the soul chip group are applied for every state.
    /// </summary>
    void setSItemByHeroState(HeroState heroState, Color noSummonColor)
    {
        changeHeroPicMaterial(MaterialName.GreyScaleMat_GreyScale);
        SoulChip.gameObject.SetActive(true);
    }
    public void RenewLevelAndExpBar(string _level, float _expFillAmount)
    {
    }
    /// <summary>
    /// Without a portrait image, no material is loaded.
    /// </summary>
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
    /// <summary>
    /// Toggles the dot without rerunning setHero.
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
}
