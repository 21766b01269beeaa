/*
 * Grants every chapter star bonus the player has reached but not yet claimed. check totals the
 * stars earned on all stages of the chapter and compares that sum with each bonus threshold. It
 * creates any missing claim records in the player's chapterBonusTable and collects the unclaimed
 * bonuses along with their reward items. execute marks those records claimed and gives each item
 * through GainItemGOP. execute only works while result still holds the default, so calling it
 * again returns the stored code without granting rewards twice.
 */
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 章節獎勵
    /// </summary>
    public class ObtainChapterBonusInOneChapterGOP : GameOPBase
    {
        public string chapterId;
        public CampaignChapterExcelEntity chapterExcel;
        public SortedDictionary<int, ChapterBonusExcelEntity> allBonus;
        public List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime;
        public List<ItemDBEntity> itemList;

        public ObtainChapterBonusInOneChapterGOP(string chapterId)
        {
            this.chapterId = chapterId;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            chapterExcel = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);
            if (chapterExcel == null) return GameOPResultCode.CampaignNotFound;

            allBonus = ChapterBonusExcelManager.Instance.getBonusInOneChapter(chapterId);
            // A null or empty bonus table yields its own code rather than CampaignNotFound.
            if (allBonus == null || allBonus.Count == 0) return GameOPResultCode.CBonus_NoAnyBonusCanGetInThisChapter;


            int totalStars = 0;

            SortedDictionary<int, CampaignStageExcelEntity> stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterId);

            // Stars are summed over every stage of the chapter; for example, three stages with 3,
            // 2 and 0 stars give 5.
            foreach (var item in stages)
                totalStars += playerData.starContainer.getData(item.Value, playerData).star;

            // Stays true only if every bonus threshold is met. When nothing is claimable, it
            // separates "all claimed" from "need more stars".
            bool allBonusGeted = true;
            allBonusRecordInThisTime = new List<ChapterBonusAqurieDBEntity>();

            foreach (KeyValuePair<int, ChapterBonusExcelEntity> item in allBonus)
            {
                if (totalStars >= item.Value.requireStars)
                {
                    // Even check on its own adds a record for each reached bonus that has none
                    // yet, so the table grows before any reward is given.
                    if (!playerData.chapterBonusTable.ContainsKey(item.Value.id))
                    {
                        ChapterBonusAqurieDBEntity data = DataFactoryBase.Instance.createChapterBonusData(playerData, item.Value);
                        playerData.chapterBonusTable.Add(item.Value.id, data);
                    }

                    ChapterBonusAqurieDBEntity targetBonus = playerData.chapterBonusTable[item.Value.id];
                    // Bonuses already claimed are skipped, so each bonus pays out only once.
                    if (!targetBonus.isAqurie)
                        allBonusRecordInThisTime.Add(targetBonus);
                }
                else
                {
                    allBonusGeted = false;
                }
            }

            // Example: with 5 stars and thresholds of 3 and 6, if the 3-star bonus is already
            // claimed nothing is collected. Because 6 is unmet, the result is
            // CBonus_RequireMoreStars.
            if (allBonusRecordInThisTime.Count == 0)
            {
                if (allBonusGeted) return GameOPResultCode.CBonus_AllBonusGet;
                return GameOPResultCode.CBonus_RequireMoreStars;
            }

            itemList = new List<ItemDBEntity>();

            foreach (ChapterBonusAqurieDBEntity item in allBonusRecordInThisTime)
            {
                // Reward items from all collected bonuses are flattened into one list, and
                // duplicates stay as separate entries.
                foreach (ItemDBEntity itemExcel in item.bonusExcel.itemList)
                {
                    itemList.Add(itemExcel);
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // This guard limits each instance to a single effective run.
            if (result == default(GameOPResultCode))
            {
                result = check(playerData);

                if (result == GameOPResultCode.Success)
                {
                    // Records are flagged as claimed before the items are granted.
                    foreach (ChapterBonusAqurieDBEntity item in allBonusRecordInThisTime)
                    {
                        item.isAqurie = true;
                    }

                    foreach (ItemDBEntity itemDBE in itemList)
                    {
                        GainItemGOP gainItemGOP = new GainItemGOP(itemDBE);
                        gainItemGOP.execute(playerData);
                    }
                }
            }

            return result;
        }
    }
}
