/*
 * Edits one test hero held in heroData. The level, star, rank and skill-level inputs write into
 * heroData, bounded by what the table managers return. Each handler ends with refreshData, which
 * redraws the name, inputs, equipment buttons, attribute text and rounded fight power from
 * heroData. Start wires the FakeEquipButton list with slot indices and a click handler, and a
 * click toggles that slot's equipment. Choosing a hero is left to the IngameFakeDataPrepare or
 * SummitPVPDataPrepare singletons, which receive this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class FakeHeroPanel : MonoBehaviour
{
    public Text txtName;
    public InputField inputLevel;
    public InputField inputStar;
    public InputField inputRank;
    public Text[] skillName;
    public InputField[] skillLevel;
    /// <summary>
    /// A button's position in this list is its slot index. Start copies it into the button, and
    /// refreshData matches equipItemDict keys against it.
    /// </summary>
    public List<FakeEquipButton> equips = new List<FakeEquipButton>();
    public Text inputFightPower;
    public Text txtInfo;

    /// <summary>
    /// FakeSelectHeroUI reads this to decide whether the ally or the enemy team lists count as
    /// taken heroes.
    /// </summary>
    public bool isAlly = true;

    public HeroDBEntity heroData = new HeroDBEntity();

    /// <summary>
    /// Sets exp to 0 and rank and star to 1. FarQuestFakeDataPreparer.Start calls it before
    /// setNextHero.
    /// </summary>
    public void init()
    {
        this.heroData.exp = 0;
        this.heroData.rank = 1;
        this.heroData.star = 1;
    }


	void Start () {
        for (int i = 0; i < equips.Count; i++)
        {
            equips[i].index = i;
            equips[i].onClickCallback = this.onClick_FakeEquipButton;
        }
	}
	
	
	void Update () {
	
	}

    public void refreshData()
    {
        if (this.heroData.heroExcelEntity != null)
        {
            txtName.text = heroData.heroExcelEntity.getName;
        }

        inputLevel.text = heroData.levelData.level.ToString();
        inputStar.text = heroData.star.ToString();
        inputRank.text = heroData.rank.ToString();

        // Only the first two skill names and the first skill level are written here.
        if (skillName != null && skillName.Length >= 2)
        {
            skillName[0].text = heroData.getSkill(DataManager.Instance.GetPlayerData, 0).excelData.getName;
            skillName[1].text = heroData.getSkill(DataManager.Instance.GetPlayerData, 1).excelData.getName;
        }
        if (skillLevel != null)
        {
            skillLevel[0].text = heroData.getSkill(DataManager.Instance.GetPlayerData, 0).level.ToString();
        }

        // Keys at or past the button count are skipped. Slots with no entry in the dictionary keep
        // whatever item their button already shows.
        foreach (KeyValuePair<int, ItemDBEntity> kv in heroData.equipItemDict)
        {
            if (kv.Key < equips.Count)
            {
                equips[kv.Key].equipItem = kv.Value;
            }
        }

        if (heroData.heroExcelEntity != null)
        {
            HeroTotalAttribute info = heroData.getHeroAttributes(true, DataManager.Instance.GetPlayerData);
            if (this.txtInfo != null)
            {
                this.txtInfo.text = info.getFullString();
            }
        }
        // Rounds to the nearest int for display. Mathf.RoundToInt rounds halves to even, so 1234.5
        // shows as 1234.
        inputFightPower.text = Mathf.RoundToInt(heroData.getFightPower(DataManager.Instance.GetPlayerData)).ToString();    
        

    }

    /// <summary>
    /// setNextHero runs first with this panel. The hero then gets fixed test values: exp 1200000,
    /// rank 10, star 7 and level 8 on skills 0 to 4. Its equipment is cleared in both the data and
    /// the buttons.
    /// </summary>
    public void onClick_HeroChange(bool isAlly)
    {
        IngameFakeDataPrepare.Instance.setNextHero(this, isAlly);
        heroData.exp = 1200000;
        heroData.rank = 10;
        heroData.star = 7;
        heroData.getSkill(DataManager.Instance.GetPlayerData, 0).level = 8;
        heroData.getSkill(DataManager.Instance.GetPlayerData, 1).level = 8;
        heroData.getSkill(DataManager.Instance.GetPlayerData, 2).level = 8;
        heroData.getSkill(DataManager.Instance.GetPlayerData, 3).level = 8;
        heroData.getSkill(DataManager.Instance.GetPlayerData, 4).level = 8;

        heroData.cleanAllEquip();
        foreach (FakeEquipButton equip in equips)
        {
            equip.equipItem = null;
        }
        refreshData();

    }

    public void onChange_Level()
    {
        // Unparseable text leaves levelNumber at the current level, so nothing changes and
        // refreshData writes the old value back. The star, rank and skill handlers follow the same
        // pattern.
        int levelNumber = heroData.levelData.level;
        try
        {
            levelNumber = System.Convert.ToInt32(this.inputLevel.text.Trim());
        }
        catch (Exception) { }

        if (heroData.levelData.level != levelNumber)
        { 
            int exp = 0;
            // The level is applied by writing that level's totalExp from the table. A level the
            // table lacks, such as 999, falls back to getMaximumExp.
            var heroLevelExcelEntity = HeroLevelExcelManager.Instance.GetDataByID(levelNumber);
            if (heroLevelExcelEntity == null)
            {
                exp = HeroLevelExcelManager.Instance.getMaximumExp();
            }
            else
            {
                exp = heroLevelExcelEntity.totalExp;
            }
            heroData.exp = exp;
        }
        refreshData();
    }

    public void onChange_Star()
    {
        int star = heroData.star;
        try
        {
            star = System.Convert.ToInt32(this.inputStar.text.Trim());
        }
        catch (Exception) { }

        if (star != heroData.star) { 
            // A star value the table has no entry for, for this hero, falls back to the star of
            // the hero's max star entity.
            HeroStarExcelEntity heroStarExcelEntity = HeroStarExcelManager.Instance.getStarEntity(heroData.heroId, star);
            if (heroStarExcelEntity == null)
            {
                heroData.star = HeroStarExcelManager.Instance.getMaxStarEntity(heroData.heroId).star;
            }
            else
            {
                heroData.star = heroStarExcelEntity.star;
            }
        }
        refreshData();
    }

    public void onChange_SkillLevel()
    {
        // Reads five skills, each from skillLevel[i], and skips a null skill. If the array is
        // shorter, the index error is thrown inside the try and the level stays unchanged.
        for (int i = 0; i < 5; i++)
        {
            HeroSkillDBEntity skill = heroData.getSkill(DataManager.Instance.GetPlayerData, i);
            if (skill != null)
            {
                int level = skill.level;
                try
                {
                    level = System.Convert.ToInt32(this.skillLevel[i].text.Trim());
                }
                catch (Exception) { }

                if (level != skill.level)
                {
                    // Only the upper bound is checked here. With a max of 10, input 15 is stored
                    // as 10.
                    if (level > skill.getMaxLevel(this.heroData)) {
                        level = skill.getMaxLevel(this.heroData);
                    }
                    
                    skill.level = level;
                }
            }
        }
        refreshData();
    }

    public void onChange_Rank()
    {
        int rank = heroData.rank;
        try
        {
            rank = System.Convert.ToInt32(this.inputRank.text.Trim());
        }
        catch (Exception) { }

        if (rank != heroData.rank)
        { 
            // A rank missing from the table falls back to the hero's max rank. Any real rank
            // change also clears skillDict and all equipment, in both the data and the buttons.
            HeroRankExcelEntity heroRankExcelEntity = HeroRankExcelManager.Instance.getHeroRankEntity(heroData.heroId, rank);
            if (heroRankExcelEntity == null)
            {
                UnityEngine.Debug.Log("HeroRankExcelManager.Instance " + HeroRankExcelManager.Instance);
                heroData.rank = HeroRankExcelManager.Instance.getMaxRankEntity(heroData.heroId).rank;
            }
            else
            {
                heroData.rank = heroRankExcelEntity.rank;
            }
            heroData.skillDict.Clear();
            heroData.cleanAllEquip();
            foreach (FakeEquipButton equip in equips)
            {
                equip.equipItem = null;
            }
        }
        refreshData();
    }

    /// <summary>
    /// Clicking a filled slot passes -1 to changeEquipValue when enchantValue is non-negative, and
    /// 0 otherwise. An empty slot only refreshes.
    /// </summary>
    public void onClick_FakeEquipButton(FakeEquipButton equipBtn)
    {
        if (equipBtn.equipItem != null)
        {
            if (equipBtn.equipItem.enchantValue >= 0)
            {
                heroData.changeEquipValue(DataManager.Instance.GetPlayerData, equipBtn.index, -1);
            }
            else
            {
                heroData.changeEquipValue(DataManager.Instance.GetPlayerData, equipBtn.index, 0);
            }
        }

        refreshData();
    }

    #region for Summit

    /// <summary>
    /// Both Summit handlers pass this panel to SummitPVPDataPrepare.
    /// </summary>
    public void onClick_SUMMIT_changeHero()
    {
        SummitPVPDataPrepare.Instance.onClick_Item_ChangeHero(this);
    }

    public void onClick_SUMMIT_detail()
    {
        SummitPVPDataPrepare.Instance.onClick_Item_Detail(this);
    }

    #endregion for Summit

}
