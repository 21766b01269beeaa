/*
 * Static helpers that load server-sent operation data into the per-type singleton managers and
 * derive display data for milk gift items and packages. handleXData is the entry point for a data
 * push: for each included category it clears a manager and then absorbs the matching list, so each
 * push replaces rather than merges. The milk gift helpers look up spreadsheet-backed managers by
 * category and item id and pack sprites and strings into tuples, leaving fields at their defaults
 * when a lookup misses. getReminderStatus decides whether an operation should show a reminder,
 * using player data and the shared open-state table held by DataManager, which it may update.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

public static class XDataHelper
{
    /// <summary>
    /// Resets only the operation base manager; the other operation managers and announcements keep
    /// their data until handleXData replaces them.
    /// </summary>
    public static void clearAndInitAll()
    {
        XOperationBaseManager.Instance.clearAllAndSetAsInit();
    }

    public static void handleXData(Dorvimex.Game.XData.XWholeDatas xData)
    {
        // A null includeTypes means a full push, so every category is rebuilt; otherwise only the
        // listed categories are touched and the rest keep their current contents.
        if (xData.includeTypes == null || xData.includeTypes.Contains(Dorvimex.Game.Entity.PlayerDataType.XO_OperationBase))
        {
            // Clearing before absorbing makes the manager hold exactly the pushed list; absorbing
            // alone would leave entries the server no longer sends. The same clear-then-absorb
            // pair repeats for each operation manager below.
            XOperationBaseManager.Instance.clearAllAndSetAsInit();
            XOperationBaseManager.Instance.absorbAllData(xData.xOperationBaseList);

            foreach (XOperationBase xop in xData.xOperationBaseList)
            {
                Dorvimex.Game.Utilities.XOperationStatus xopStatus = xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
            }

            DataWithIDManager<XOperation_Ratio, int>.Instance.clearAllAndSetAsInit();
            DataWithIDManager<XOperation_Ratio, int>.Instance.absorbAllData(xData.xOprationRatioList);

            XOperation_ItemDropManager.Instance.clearAllAndSetAsInit();
            XOperation_ItemDropManager.Instance.absorbAllData(xData.xOperationItemDropList);

            XOperation_ExchangeManager.Instance.clearAllAndSetAsInit();
            XOperation_ExchangeManager.Instance.absorbAllData(xData.xOperationExchangeList);

            XOperation_DailyManager.Instance.clearAllAndSetAsInit();
            XOperation_DailyManager.Instance.absorbAllData(xData.xOperationDailyList);

            XOperation_MissionManager.Instance.clearAllAndSetAsInit();
            XOperation_MissionManager.Instance.absorbAllData(xData.xOperationMissionList);

            XOperation_PaymentManager.Instance.clearAllAndSetAsInit();
            XOperation_PaymentManager.Instance.absorbAllData(xData.xOperationPaymentList);

            XOperation_CampaignManager.Instance.clearAllAndSetAsInit();
            XOperation_CampaignManager.Instance.absorbAllData(xData.xOperationCampaignList);

            XOperation_GachaManager.Instance.clearAllAndSetAsInit();
            XOperation_GachaManager.Instance.absorbAllData(xData.xOperationGachaList);

            XOperation_GiftManager.Instance.clearAllAndSetAsInit();
            XOperation_GiftManager.Instance.absorbAllData(xData.xOperationGiftList);
            
            // The gift record table is replaced only when the push carries one, so a push without
            // it keeps the previously stored table.
            if (xData.serverGiftRecordTable != null && DataManager.Instance != null)
            {
                DataManager.Instance.serverGiftRecordTable = xData.serverGiftRecordTable;
            }

            XOperation_LeaderBoardManager.Instance.clearAllAndSetAsInit();
            XOperation_LeaderBoardManager.Instance.absorbAllData(xData.xOperationLeaderboardList);

            XOperation_AccumPaymentManager.Instance.clearAllAndSetAsInit();
            XOperation_AccumPaymentManager.Instance.absorbAllData(xData.xOperationAccumPaymentList);

            XOperation_SubManager.Instance.clearAllAndSetAsInit();
            XOperation_SubManager.Instance.absorbAllData(xData.xOperationSubList);

            XOperation_RivalSeasonManager.Instance.clearAllAndSetAsInit();
            XOperation_RivalSeasonManager.Instance.absorbAllData(xData.xOperationRivalSeasonList);

            XOperation_RivalRoundManager.Instance.clearAllAndSetAsInit();
            XOperation_RivalRoundManager.Instance.absorbAllData(xData.xOperationRivalRoundList);

        }
        // Announcements form a separate category, so a partial push can refresh them without
        // rebuilding operation data, and the other way round.
        if (xData.includeTypes == null || xData.includeTypes.Contains(Dorvimex.Game.Entity.PlayerDataType.XAnnoucement))
        {
            DataWithIDManager<XAnnouncement, int>.Instance.clearAllAndSetAsInit();
            DataWithIDManager<XAnnouncement, int>.Instance.absorbAllData(xData.aAnnouncementList);
        }
    }

    /// <summary>
    /// Returns main picture, rarity icon, attribute icon and display name as item1 to item4; any
    /// field whose lookup fails stays at its default.
    /// </summary>
    public static DorvimexTuple<Sprite, Sprite, Sprite, string> getMilkItemSprite(MilkGiftItemRecord milkItem)
    {
        DorvimexTuple<Sprite, Sprite, Sprite, string> result = new DorvimexTuple<Sprite, Sprite, Sprite, string>();
        MilkGiftNameExcelEntity milkNameEntity = MilkGiftNameExcelManager.Instance.GetDataByID(milkItem.category.ToString());
        // The name starts as the category's text; for soul gems that text is also used as a format
        // string and filled with the hero name below.
        result.item4 = milkNameEntity.name;
        // Soul gems resolve to a hero: the item's ItemHeroSoulGem attribute carries the hero id in
        // its baseValue.
        if (milkItem.category == MilkItemCategory.SoulGem_R ||
            milkItem.category == MilkItemCategory.SoulGem_SR ||
            milkItem.category == MilkItemCategory.SoulGem_UR)
        {
            ItemExcelEntity soulItemEntity = ItemExcelManager.Instance.GetDataByID(milkItem.itemId);
            if (soulItemEntity != null &&
                soulItemEntity.itemAttributes != null &&
                soulItemEntity.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
            {
                int heroId = soulItemEntity.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                HeroExcelEntity heroEntity = HeroExcelManager.Instance.GetDataByID(heroId);

                if (heroEntity != null)
                {
                    result.item2 = ImageLoader.LoadHeroRarityIcon(heroEntity.heroRarity, true);
                    result.item3 = ImageLoader.LoadHeroAttributeIcon(heroEntity.elementType);
                    // For example, a category name containing a {0} placeholder becomes that text
                    // with the hero's name in place of {0}.
                    result.item4 = string.Format(result.item4, heroEntity.getName);
                }

                // Rank 1 is requested, so the portrait is the hero's rank 1 picture; this lookup
                // runs whether or not the hero entry above was found.
                HeroRankExcelEntity heroRankEntity = HeroRankExcelManager.Instance.getHeroRankEntity(heroId, 1);
                if(heroRankEntity!=null)
                {
                    result.item1 = ImageLoader.LoadPlayerIcon(heroRankEntity.heroPic);
                }
            }
        }
        else
        {
            ItemExcelEntity itemEntity = ItemExcelManager.Instance.GetDataByID(milkItem.itemId);
            if (itemEntity != null)
            {
                // The picture comes from the category entry's pic, not from the item entry; the
                // item lookup only decides whether a picture is loaded at all.
                result.item1 = ImageLoader.LoadItemPic(milkNameEntity.pic);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the item or hero name as item1 and the category description as item2; item1 stays
    /// empty when the lookups miss.
    /// </summary>
    public static DorvimexTuple<string, string> getMilkItemContinue(MilkGiftItemRecord milkItem)
    {
        // The initial item2 value is replaced by the category description at the end of the
        // method.
        DorvimexTuple<string, string> result = new DorvimexTuple<string, string>(string.Empty, "SubText");
        if (milkItem.category == MilkItemCategory.SoulGem_R ||
            milkItem.category == MilkItemCategory.SoulGem_SR ||
            milkItem.category == MilkItemCategory.SoulGem_UR)
        {
            ItemExcelEntity soulItemEntity = ItemExcelManager.Instance.GetDataByID(milkItem.itemId);
            if (soulItemEntity != null &&
                soulItemEntity.itemAttributes != null &&
                soulItemEntity.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
            {
                int heroId = soulItemEntity.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                HeroExcelEntity heroEntity = HeroExcelManager.Instance.GetDataByID(heroId);

                if (heroEntity != null)
                {
                    result.item1 = heroEntity.getName;
                }
            }
        }
        else
        {
            ItemExcelEntity itemEntity = ItemExcelManager.Instance.GetDataByID(milkItem.itemId);
            if (itemEntity != null)
            {
                result.item1 = itemEntity.getName;
            }
        }

        MilkGiftNameExcelEntity milkNameEntity = MilkGiftNameExcelManager.Instance.GetDataByID(milkItem.category.ToString());
        result.item2 = milkNameEntity.desc;
        return result;
    }

    /// <summary>
    /// Price from the package's payment entry, or 0 when the payment id has no entry.
    /// </summary>
    public static int getRealPrice(MilkGiftPackageRecord record)
    {
        PaymentExcelEntity paymentEntity = PaymentExcelManager.Instance.GetDataByID(record.paymentid);
        if (paymentEntity != null)
        {
            return paymentEntity.cashPaid;
        }
        return 0;
    }

    /// <summary>
    /// Reads oriCashPaid from the same payment entry, falling back to 0 like getRealPrice.
    /// </summary>
    public static int getFakePrice(MilkGiftPackageRecord record)
    {
        PaymentExcelEntity paymentEntity = PaymentExcelManager.Instance.GetDataByID(record.paymentid);
        if (paymentEntity != null)
        {
            return paymentEntity.oriCashPaid;
        }
        return 0;
    }

    /// <summary>
    /// Maps a popup category to the operation types it groups: five for Gift, seven for Others, and
    /// an empty set for any other value. A new set is built on each call, so callers may modify it.
    /// </summary>
    public static HashSet<XOpeartionType> getXOP_PopupType(XOP_PopupType popupType)
    {
        HashSet<XOpeartionType> result = new HashSet<XOpeartionType>();
        if (popupType == XOP_PopupType.Gift)
        {
            result = new HashSet<XOpeartionType>
            {
                XOpeartionType.AccumPayment,
                XOpeartionType.BuyableGift,
                XOpeartionType.BuyableLevel,
                XOpeartionType.BuyableMonth,
                XOpeartionType.MilkGift,
            };
        }
        else if (popupType == XOP_PopupType.Others)
        {
            result = new HashSet<XOpeartionType>
            {
                XOpeartionType.MessageOnly,
                XOpeartionType.IncreaseRatio,
                XOpeartionType.ItemExchange,
                XOpeartionType.PurchaseBonus,
                XOpeartionType.ExtraMission,
                XOpeartionType.ExtraDailyBonus,
                XOpeartionType.CampaignItemDrops,
            };
        }
        return result;
    }

    /// <summary>
    /// Returns true when an operation should show a reminder. Only Working operations qualify.
    /// Type-specific checks can return true early; if none does, the open-state fallback at the end
    /// decides.
    /// </summary>
    public static bool getReminderStatus(XOperationBase xop)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        XOperationStatus xopStatus = xop.getOperationStatus(playerData.synchronizedNowTime, playerData);
        if (xopStatus != XOperationStatus.Working)
        {
            return false;
        }

        // This branch always returns, so daily bonus operations never reach the open-state
        // fallback.
        if(xop.opeationType == XOpeartionType.ExtraDailyBonus)
        {
            if(playerData.dailyRecordTable.ContainsKey(xop.key))
            {
                bool isNotTodaySignIn = !playerData.dailyRecordTable[xop.key].isTodaySignIn;
                bool haveFreeRewards=false;
                bool haveContinueBonus = false;

                if(xop.dailyExtendTable.Count > playerData.dailyRecordTable[xop.key].currentDays)
                {
                    haveContinueBonus = true;
                }

                if (xop.dailyExtendTable.ContainsKey(playerData.dailyRecordTable[xop.key].currentDays))
                {
                    haveFreeRewards = true;
                }

                // All three must hold. For example, with 7 entries keyed 0 to 6 and currentDays 3
                // on a day not yet signed in, Count 7 > 3 and key 3 exists, so the result is true;
                // at currentDays 7 both checks fail and it is false.
                return isNotTodaySignIn && haveFreeRewards && haveContinueBonus;
            }
            else
            {
                // With no daily record for this operation the reminder is shown.
                return true;
            }
        }
        else if (xop.opeationType == XOpeartionType.PurchaseBonus)
        {
            // True when any payment tied to this operation has a player record whose bonus has not
            // been taken; payments without a record are skipped.
            foreach(var tempKVP in xop.paymentExtendTable)
            {
                if(playerData.paymentRecordTable.ContainsKey(tempKVP.Key) &&
                    playerData.paymentRecordTable[tempKVP.Key].isBonusGet == false)
                {
                    return true;
                }
            }
        }
        else if (xop.opeationType == XOpeartionType.ExtraMission)
        {
            // A mission counts only when it has a record, is unfinished and its progress item1 is
            // at least item2.
            foreach(XOperation_Mission missionEntity in xop.missionExtendList)
            {
                if(playerData.missionController.recordTable.ContainsKey(missionEntity.missionId))
                {
                    MissionRecordDBEntity record = playerData.missionController.recordTable[missionEntity.missionId];
                    if(record.isFinished == false)
                    {
                        DorvimexTuple<int, int> progress = record.getCurrentProgress(playerData);
                        if(progress.item1 >= progress.item2)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else if (xop.opeationType == XOpeartionType.AccumPayment)
        {
            if(playerData.accumPaymentTable.ContainsKey(xop.key))
            {
                // True when a working record's maxBonusShouldGet exceeds aquireSubId, for example
                // 3 against 1.
                foreach(KeyValuePair<int,XOperation_AccumPayment_Record> tempKVP in playerData.accumPaymentTable[xop.key])
                {
                    if(tempKVP.Value.isWorking == true && tempKVP.Value.maxBonusShouldGet > tempKVP.Value.aquireSubId)
                    {
                        return true;
                    }
                }
            }
        }
        else if (xop.opeationType == XOpeartionType.BuyableLevel)
        {
            XOperation_Gift firstAvaibleGift = null;
            if (xop.giftExtendTable.Count > 0)
            {
                // Only the first entry the gift table enumerates is checked.
                firstAvaibleGift = xop.giftExtendTable.First().Value;
            }

            if (firstAvaibleGift != null)
            {
                GiftExcelEntity giftEntity = GiftExcelManager.Instance.GetDataByID(firstAvaibleGift.giftId);
                // A missing gift or one with no gain items returns false at once, skipping the
                // open-state fallback.
                if (giftEntity == null || giftEntity.gainItemList.Count == 0)
                {
                    return false;
                }

                List<ItemDBEntity> allConsumables = giftEntity.getAllSpecialConsumable();
                foreach(ItemDBEntity singleConsumable in allConsumables)
                {
                    // True when the player owns at least one of the gift's special consumables
                    // whose requireLevel is at or below the player's level.
                    if(playerData.getItemQuantity(singleConsumable.itemId)>0 && singleConsumable.excelData.requireLevel <= playerData.playerDBEntity.levelData.level)
                    {
                        return true;
                    }
                }
            }
        }
        else if (xop.opeationType == XOpeartionType.BuyableMonth)
        {
            foreach(XOperation_Gift singleGift in xop.giftExtendTable.Values)
            {
                // Each gift is checked through the buy-period operation; CannotBuyPeriod together
                // with isAquireToday false triggers a reminder.
                XOPBuyPeriodGOP gameOperation = new XOPBuyPeriodGOP(singleGift.giftId);
                GameOPResultCode resultCode = gameOperation.check(DataManager.Instance.GetPlayerData);
                if (resultCode == GameOPResultCode.CannotBuyPeriod&&
                    gameOperation.dbEntiy.isAquireToday == false)
                {
                    return true;
                }
            }
        }

        // The open-state table is shared through DataManager; an unknown ID or a false entry
        // yields true, while a true entry falls through to false.
        Dictionary<int, bool> openState = DataManager.Instance.getXopState();
        if (openState.ContainsKey(xop.ID))
        {
            if (openState[xop.ID])//Contain && open
            {
            }
            else
            {
                // Marking the ID open makes later calls return false unless a type-specific check
                // fires, so this reminder shows once.
                DataManager.Instance.modifyXopState(xop.ID, true);
                return true;
            }
        }
        else
        {
            // An ID absent from the table is not added here, so it keeps returning true on every
            // call.
            return true;
        }
        return false;
    }
}
