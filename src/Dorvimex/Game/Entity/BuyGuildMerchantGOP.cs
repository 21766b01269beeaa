/*
 * Buys one guild merchant entry for a player. check validates the player and guild and picks which
 * merchant row applies. It confirms the price can be paid and that the purchase limit is not
 * reached. execute reruns check, then updates the counters, guild exp, diary and missions, deletes
 * the price and grants the items. execute depends on the fields check leaves set (excelData,
 * dbData, merchantId), so check must run first on the same instance, which execute ensures. For
 * merchant types other than guildShop, check may replace the requested row with the best row of
 * the same type that the guild's level allows.
 */
namespace Dorvimex.Game.Entity
{
    using Core.Data;
    using Factory;
    using System.Collections.Generic;
    using Utilities;

    public class BuyGuildMerchantGOP : GameOPBase
    {
        /// <summary>
        /// Caller-supplied level, compared only against a guildShop row's guildLevelConstraint.
        /// </summary>
        public int guildShopLevel;
        /// <summary>
        /// Per-player record for the resolved merchant, set by check. execute increments its count
        /// on the guild shop path and reads its row for the exp gain.
        /// </summary>
        public GuildMerchantDBEntity dbData;
        /// <summary>
        /// Row found by the requested id. For non-guildShop types check may overwrite it with the
        /// best-tier row.
        /// </summary>
        public GuildMerchantExcelEntity excelData;
        /// <summary>
        /// Set only when a non-guildShop (contribution) purchase executes.
        /// </summary>
        public GuildDiaryDBEntity diary;
        /// <summary>
        /// Filled during execute with heroes from FullHero items that the player did not own before
        /// the grant.
        /// </summary>
        public List<HeroDBEntity> gainHeroes = new List<HeroDBEntity>();
        /// <summary>
        /// May be overwritten by check with the id of the resolved tier row.
        /// </summary>
        public string merchantId = string.Empty;

        public BuyGuildMerchantGOP(string merchantId, int guildShopLevel)
        {
            this.merchantId = merchantId;
            this.guildShopLevel = guildShopLevel;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        /// <summary>
        /// Returns the first failing code in order: subsystem, unknown id, no guild, price, limit.
        /// It also changes state: it creates any missing merchant records in
        /// playerData.guildMerchantList.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if(playerData.isSubSystemAvalible(this.levelConstriantName) == false)
             return GameOPResultCode.PlayerLevelIsNotEnough;

            excelData = DataWithIDManager<GuildMerchantExcelEntity, string>.Instance.GetDataByID(merchantId);
            if (excelData == null)
                return GameOPResultCode.InvalidInput;

            if (playerData.guildContainer.guildData == null)
                return GameOPResultCode.GuildNotFound;

            // Tier selection example: rows of the same type have constraints 1, 3 and 5, and guild
            // level is 4. Row 3 is chosen. guildLevel starts at -1, so any constraint from 0 up to
            // the guild level qualifies.
            if (excelData.merchantType != GuildMerchantType.guildShop)
            {
                string id = string.Empty;
                int guildLevel = -1;
                foreach (GuildMerchantExcelEntity tempExcel in DataWithIDManager<GuildMerchantExcelEntity, string>.Instance.GetList)
                {
                    if (tempExcel.merchantType == GuildMerchantType.guildShop)
                        continue;

                    if (tempExcel.merchantType == excelData.merchantType)
                    {
                        // Every same-type row gets a per-player record, so the later lookup by the
                        // resolved merchantId finds one.
                        if (!playerData.guildMerchantList.ContainsKey(tempExcel.id))
                        {
                            dbData = DataFactoryBase.Instance.createGuildMerchant(playerData, playerData.playerDBEntity.playerKey, tempExcel.id);
                            playerData.guildMerchantList.Add(dbData.merchantId, dbData);
                        }

                        // The comparison is strictly greater, so among rows with equal constraints
                        // the first in list order wins.
                        if (tempExcel.guildLevelConstraint > guildLevel && tempExcel.guildLevelConstraint <= playerData.guildContainer.guildData.guildLevel)
                        {
                            guildLevel = tempExcel.guildLevelConstraint;
                            id = tempExcel.id;
                        }
                    }
                }
                // If no row's constraint is within the guild level, id stays empty and the
                // requested row is kept.
                if (id != string.Empty)
                {
                    excelData = DataWithIDManager<GuildMerchantExcelEntity, string>.Instance.GetDataByID(id);
                    merchantId = id;
                }
            }

            // Only tests that the price can be deleted; the actual deletion happens in execute.
            DeleteItemGOP deleteGop = new DeleteItemGOP(excelData.itemPrice.itemId, excelData.itemPrice.quantity);
            GameOPResultCode deleteCheckCode = deleteGop.checkDeletable(playerData);
            if (deleteCheckCode.IsGeneralSuccsess() == false)
                return deleteCheckCode;

            // Fetches the player's record for the resolved id, creating and registering one if
            // absent.
            if (playerData.guildMerchantList.ContainsKey(merchantId))
                dbData = playerData.guildMerchantList[merchantId];

            if (dbData == null)
            {
                dbData = DataFactoryBase.Instance.createGuildMerchant(playerData, playerData.playerDBEntity.playerKey, merchantId);
                playerData.guildMerchantList.Add(dbData.merchantId, dbData);
            }

            // Guild shop rows are limited per record, by purchase count against aquireTime. Other
            // types are limited per member, by guildContributionCount. Example: aquireTime 3 and
            // count 3 gives MerchantItemIsSoldOut.
            if (dbData.excelEntity.merchantType == GuildMerchantType.guildShop)
            {
                if (guildShopLevel < dbData.excelEntity.guildLevelConstraint)
                    return GameOPResultCode.GuildShopLevelNotEnough;

                int maxCount = excelData.aquireTime;
                int currentCount = dbData.count;
                if (currentCount >= maxCount)
                    return GameOPResultCode.MerchantItemIsSoldOut;
            }
            else
            {
                int maxCount = excelData.aquireTime;
                int currentCount = playerData.guildContainer.selfData.guildContributionCount;
                if (currentCount >= maxCount)
                    return GameOPResultCode.GuildContributeReachMaximumCount;
            }
            return GameOPResultCode.Success;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Rerunning check here repeats the tier resolution and record creation before anything
            // is applied.
            result = check(playerData);
            if (result.IsGeneralSuccsess() == true)
            {
                if (dbData.excelEntity.merchantType == GuildMerchantType.guildShop)
                {
                    dbData.count++;
                }
                else
                {
                    playerData.guildContainer.selfData.guildContributionCount++;
                    // When the counter has just reached 1, the member's first contribution also
                    // advances ContributeMemberCount. Every contribution advances ContributeCount.
                    if (playerData.guildContainer.selfData.guildContributionCount == 1)
                    {
                        playerData.guildContainer.guildMissionController.addMissionCount(GuildMissionRequireType.ContributeMemberCount, 1, string.Empty);
                    }
                    playerData.guildContainer.guildMissionController.addMissionCount(GuildMissionRequireType.ContributeCount, 1, string.Empty);

                    // Diary arguments: the nickname, a category-prefixed merchant type key and the
                    // exp gained, as text.
                    string[] arguments = new string[3];
                    arguments[0] = playerData.playerDBEntity.nickname;
                    arguments[1] = "##GuildMerchantTypeNameCategory##" + excelData.merchantType.ToString();
                    arguments[2] = excelData.gainGuildExp.ToString();

                    diary = new GuildDiaryDBEntity(playerData.guildContainer.selfData.guildKey.Value, playerData.playerDBEntity.playerKey, "Guild_Diary_Contribution", arguments);
                    // The diary list is created lazily on the first entry.
                    if (playerData.guildContainer.guildDiaryList == null)
                        playerData.guildContainer.guildDiaryList = new List<GuildDiaryDBEntity>();
                    playerData.guildContainer.guildDiaryList.Add(diary);
                }

                // Both purchase paths add the row's gainGuildExp to the guild.
                playerData.guildContainer.guildData.guildExp += dbData.excelEntity.gainGuildExp;

                // The price was verified by checkDeletable in check. The result of this deletion
                // is not inspected.
                DeleteItemGOP deleteGop = new DeleteItemGOP(excelData.itemPrice.itemId, excelData.itemPrice.quantity);
                deleteGop.execute(playerData);

                foreach (ItemDBEntity entity in excelData.itemList)
                {
                    // Ownership is tested before GainItemGOP runs, so gainHeroes holds only heroes
                    // new to the player.
                    if (entity.excelData.itemType == ItemType.FullHero)
                    {
                        if (entity.excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
                        {
                            int heroId = entity.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                            if (playerData.heroDictionary.ContainsKey(heroId) == false)
                            {
                                gainHeroes.Add(new HeroDBEntity()
                                {
                                    heroId = heroId,
                                    exp = 0,
                                });
                            }
                        }
                    }
                    GainItemGOP gainGop = new GainItemGOP(entity);
                    gainGop.execute(playerData);
                }
                return result = GameOPResultCode.Success;
            }
            else
                return result;
        }
        /// <summary>
        /// Undoes nothing; it only resets result.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
