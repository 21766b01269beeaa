/*
 * Records a tutorial flag on the player once and then grants the gift tied to that flag. execute
 * checks the subsystem gate and rejects a flag already in flagTable. It then creates the flag
 * record, stamps it with the synchronized time and stores it. For the first tutorial phase it
 * grants the starting heroes, and finally it calls computeItems to build itemList, handing each
 * entry to a GainItemGOP. computeItems sizes each gift from table data, either through a throwaway
 * HeroDBEntity or by reading level and skill tables. A flag with no matching branch ends with an
 * empty itemList and grants nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory; 
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    //设置新手引导标记时发放对应的引导奖励
    public class CheckTutorialWhenSetPlayerFlag_GOP : GameOPBase
    {
        //标记id及奖励列表
        public string flagId = string.Empty;
        /// <summary>
        /// Rebuilt by every computeItems call, so after execute it holds exactly the items that run
        /// granted and stays readable afterwards.
        /// </summary>
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        public CheckTutorialWhenSetPlayerFlag_GOP(string flagId)
        {
            this.flagId = flagId;
        }

        /// <summary>
        /// Returns the NoConstraint subsystem name, which execute passes to isSubSystemAvalible as
        /// its first gate.
        /// </summary>
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        //计算奖励部分
        public void computeItems(PlayerData playerData)
        {
            // Reset first so repeated calls never carry over rewards from an earlier run; an
            // unrecognized flagId leaves the list empty.
            itemList = new List<ItemDBEntity>();
            if (flagId == "TUTORIAL_GIFT_RANK")
            {
                // The dummy hero is never added to the player; its equipItemDict is only read
                // after heroId and rank are set. Each equipment piece adds its own gold entry, so
                // gold can appear several times in itemList. Every amount is doubled: a
                // combineGoldPrice of 50 and a material quantity of 3 give 100 gold and 6 of that
                // material.
                HeroDBEntity heroFoTutorialDummy = new HeroDBEntity();
                heroFoTutorialDummy.heroId = 1;
                heroFoTutorialDummy.rank = 1;
                foreach(ItemDBEntity itemDB in heroFoTutorialDummy.equipItemDict.Values)
                {
                    itemList.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID,
                        itemDB.excelData.combineGoldPrice * 2, 0));
                    foreach(ItemDBEntity itemDBInner in itemDB.excelData.combineMatrialsItemList)
                    {
                        itemList.Add(new ItemDBEntity(itemDBInner.itemId, 
                            itemDBInner.quantity * 2, 0));
                    }
                }
            }
            else if (flagId == "TUTORIAL_GIFT_STAR")
            {
                // At star 1, starPriceEntity.addStarPrice gives the soul gem count granted, paid
                // in the hero's own soulGemItemId.
                HeroDBEntity heroFoTutorialDummy = new HeroDBEntity();
                heroFoTutorialDummy.heroId = 1;
                heroFoTutorialDummy.star = 1;
                int priceForStarUp2 = heroFoTutorialDummy.starPriceEntity.addStarPrice;
                itemList.Add(new ItemDBEntity(heroFoTutorialDummy.heroExcelEntity.soulGemItemId, 
                    priceForStarUp2, 0));
            }
            else if (flagId == "TUTORIAL_GIFT_SUMMON")
            {
                // Setting the star to the hero's startingStar makes summonPrice read for the star
                // a summon begins at; it is paid in that hero's soul gems.
                HeroDBEntity heroFoTutorialDummy = new HeroDBEntity();
                heroFoTutorialDummy.heroId = 7;
                heroFoTutorialDummy.star = heroFoTutorialDummy.heroExcelEntity.startingStar;
                int priceForSummon = heroFoTutorialDummy.starPriceEntity.summonPrice;
                itemList.Add(new ItemDBEntity(heroFoTutorialDummy.heroExcelEntity.soulGemItemId,
                   priceForSummon, 0));
            }
            else if (flagId == "TUTORIAL_GIFT_EXP")
            {
                // Grants the exp gap between two consecutive level rows as potions. For example,
                // totalExp 300 at level 3 and 500 at level 4 give 200 potions. Both GetDataByID
                // results are used without a null check, so both rows are expected in the table.
                int level = 3;
                HeroLevelExcelEntity currentLevelEntity = HeroLevelExcelManager.Instance.GetDataByID(level);
                HeroLevelExcelEntity nextLevelEntity = HeroLevelExcelManager.Instance.GetDataByID(level + 1);
                itemList.Add(new ItemDBEntity(
                     GameDefinitions.Instance.ITEM_HERO_EXP_POTION_ID, 
                     nextLevelEntity.totalExp - currentLevelEntity.totalExp, 0));
            }
            else if (flagId == "TUTORIAL_GIFT_SKILL")
            {
                // First() throws on an empty skill table; the gold granted is getGoldVale(1) of
                // the first entry.
                HeroSkillExcelEntity heroSkillExcel = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetList.First();
                int numberNeedForSkill = heroSkillExcel.getGoldVale(1);
                itemList.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, numberNeedForSkill, 0));
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="playerData"></param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Fails before anything is written, so a rejected call changes nothing.
            if(!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            // Returning before the flag is stored makes each flag's gifts one-time per player.
            if (playerData.flagTable.ContainsKey(flagId))
            {
                return this.result = GameOPResultCode.YouAlreadySetThisFlag;
            }
            // The duplicate check above looks up flagId, so it only finds this record later if
            // CreatePlayerFlag's playerFlagId matches flagId.
            PlayerFlagDBEntity newFlag = DataFactoryBase.Instance.CreatePlayerFlag(playerData, flagId);
            newFlag.recordTime = playerData.synchronizedNowTime;
            playerData.flagTable.Add(newFlag.playerFlagId, newFlag);
            //新手引导开始时获得引导角色
            if (flagId == "TUTORIAL_PHASE_FIRST")
            {
                // Each hero id gets its own GainHeroGOP, and the first entry then becomes
                // LeaderHeroId, so list order decides the leader.
                List<int> tutorialHeroList = new List<int>() { 1, 12 };
                for (int i = 0; i < tutorialHeroList.Count; i++)
                {
                    GainHeroGOP getHeroGOP = new GainHeroGOP(tutorialHeroList[i]);
                    getHeroGOP.execute(playerData);
                }
                playerData.playerDBEntity.LeaderHeroId = tutorialHeroList[0];
            } 
            // Runs after the flag is stored and after any tutorial heroes are granted; playerData
            // is passed in but computeItems does not read it.
            computeItems(playerData);
            foreach (ItemDBEntity itemDB in itemList)
            {
                GainItemGOP gainItemGOP = new GainItemGOP(itemDB);
                gainItemGOP.execute(playerData);
            }
            return this.result = GameOPResultCode.Success; 
        }

        /// <summary>
        /// 回滚
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.Success)
            {
            }
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}
