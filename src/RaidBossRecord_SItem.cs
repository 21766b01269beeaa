/*
 * Row for one attack on a raid boss: the attacker's name and level, the damage, the time of the
 * attack and the team used.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class RaidBossRecord_SItem : ScrollViewSingleItem
{

    public Text attackerNameText;
    public Text attackerLevelText;
    public Text damageText;
    public Text attackTimeText;
    public List<HeroObject> heroObjList;
    RaidBossRecordDBEntity mRaidBossRecordData;

    public void Init(RaidBossRecordDBEntity raidBossRecordData)
    {
        mRaidBossRecordData = raidBossRecordData;

        attackerNameText.text = mRaidBossRecordData.attackerNickName;
        attackerLevelText.text = "Lv." + mRaidBossRecordData.attackerLevel;
        // "#,##0" adds digit grouping and drops decimals, so 1234567 shows as 1,234,567 with comma
        // separators.
        damageText.text = mRaidBossRecordData.damage.ToString("#,##0");
        attackTimeText.text = mRaidBossRecordData.attackTime.ToString("M/dd HH:mm:ss");

        List<HeroDBEntity> heroList = HeroTeamDBEntity.GetHeroListFromString(raidBossRecordData.usingTeamString);
        // Only the smaller of the two counts is filled, so extra HeroObject slots keep their
        // previous content.
        for (int i = 0; i < Mathf.Min(heroObjList.Count, heroList.Count); i++)
        {
            heroObjList[i].setHero(heroList[i]);
        }
    }
}
