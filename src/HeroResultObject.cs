/*
 * Drives one hero's card on the battle-result screen: portrait, element icon, star, level text and
 * an experience bar that animates the exp gained. Call init first, which hides the level-up marker
 * and stops any fill. Then call calcExpAndFillAmount, which appends the gained exp to the label
 * and sets the starting fill. It then calls calcExpFillSpeed, which arms the animation for
 * NormalFight and GuildDungeon only. Update then fills the bar each frame, rolling it over and
 * raising the level each time it reaches the end.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroResultObject : MonoBehaviour
{
    private const float levelUpTimes = 3;
    public Image m_icon;
    public Image m_frame;
    public Text m_exp;
    public GameObject levelUp;
    public Text level;
    public Image expFill;
    public Image elementType;
    public Image star;

    NormalFightData normalFightData;
    HeroDBEntity hero;
    float speed;
    float targetHeroExp;
    float fightDataSeparateExp;
    bool startFill;

    public void init(HeroDBEntity hero)
    {
        levelUp.SetActive(false);
        // Starts the label at the current level; setLevelUp later parses this text back to add
        // one.
        setLevel(hero.levelData.level);
        startFill = false;

        //Element Type
        elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);
        star.sprite = ImageLoader.LoadHeroStar(hero.star, false);
    }

    public void setIcon(Sprite icon, Sprite frame)
    {
        m_icon.sprite = icon;
        m_frame.sprite = frame;
    }

    public void setLevelUp()
    {
        GameObject levelUpEffect = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, gameObject, GetType());
        levelUpEffect.transform.localPosition = Vector3.zero;
        // Strips the three-character prefix and parses the rest, e.g. "Lv.  9" gives "  9",
        // trimmed to 9, so the label becomes "Lv. 10".
        setLevel(int.Parse(level.text.Remove(0, 3).Trim()) + 1);
    }

    public void calcExpAndFillAmount(NormalFightData data, HeroDBEntity heroData)
    {
        hero = heroData;
        normalFightData = data;
        if (UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.NormalFight)
        {
            // Appends to the existing label text instead of replacing it.
            m_exp.text += data.stageData.heroExp;
            if (heroData.levelData.hasNextLevel)
            {
                float fillAmount = (float)heroData.levelData.currentExp / (float)heroData.levelData.nextLevelExp;
                expFill.fillAmount = fillAmount;
            }
        }

        if (UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.FarQuest)
        {
            m_exp.text += "0";
        }
        
        if(UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.PVP)
        {
            m_exp.text += "0";
        }

        calcExpFillSpeed();
    }

    public void calcExpFillSpeed()
    {
        // GuildDungeon arms the fill here even though calcExpAndFillAmount neither appends exp
        // text nor sets a starting fill for it.
        if (UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.NormalFight || UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            speed = 0;
            fightDataSeparateExp = 0;
            List<HeroDBEntity> hs = new List<Dorvimex.Game.Entity.HeroDBEntity>();
            // A scratch entity given the hero's exp, so levelData can be read before and after the
            // gain without touching the real hero.
            HeroDBEntity temp = new HeroDBEntity();
            temp.exp += hero.exp;
            int oriLv = temp.levelData.level;
            float height = (float)temp.levelData.currentExp / (float)temp.levelData.nextLevelExp;
            temp.exp += normalFightData.stageData.heroExp;
            float width = temp.levelData.level - oriLv;
            float afterHeight = (float)temp.levelData.currentExp / (float)temp.levelData.nextLevelExp;
            // Sum of the pre-gain bar fraction, levels gained and post-gain fraction; e.g. 0.5 + 1
            // + 0.2 = 1.7, giving a speed of about 0.57 fill per second.
            float total = height + width + afterHeight;

            speed = total / levelUpTimes;
            targetHeroExp = hero.levelData.totalExp + normalFightData.stageData.heroExp;
            fightDataSeparateExp = normalFightData.stageData.heroExp;

            startFill = true;
        }
    }

    public void setLevel(int iLv)
    {
        if (iLv < 10)
        {
            // An extra space for one-digit levels.
            level.text = "Lv.  " + iLv.ToString();
        }
        else
        {
            level.text = "Lv. " + iLv.ToString();
        }
    }

    void Start()
    {
        
    }
    void Update()
    {
        // startFill is checked first, so hero is not read before calcExpFillSpeed has assigned it;
        // the fill stops once the hero's total exp reaches the target.
        if (startFill && hero.levelData.hasNextLevel && hero.levelData.totalExp < targetHeroExp)
        {
            float fillAmountTarget = (float)(hero.levelData.currentExp + fightDataSeparateExp) / (float)hero.levelData.nextLevelExp;
            if (expFill.fillAmount < fillAmountTarget)
            {
                expFill.fillAmount += Time.deltaTime * speed;

                if (expFill.fillAmount >= 1)
                {
                    expFill.fillAmount = 0;
                    // On rollover, the exp needed to finish this level is taken from the remaining
                    // fight exp and added to the hero, which moves levelData to the next level.
                    fightDataSeparateExp -= (hero.levelData.nextLevelExp - hero.levelData.currentExp);
                    hero.exp += (hero.levelData.nextLevelExp - hero.levelData.currentExp);
                    setLevelUp();
                }
            }
        }
    }
}
