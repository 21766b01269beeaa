/*
 * Static helpers for game screens and rules. Most of the code merges reward item lists by item id.
 * It then works out how many whole items a player gains once quantity points are added to what the
 * player already owns. For drop-and-sweep results it does this on a cloned copy of the player's
 * items, so PlayerData is never changed. The other helpers choose a fight team type from an
 * episode id, check campaign unlock conditions, compute the next gift reset time, pick random list
 * elements and sort leaderboard types into main types.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.IngameData;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The class has no state, so each method works only on its arguments. The item merge methods
    /// copy entities before adding to them, so the caller's ItemDBEntity objects are not changed.
    /// </summary>
    public static class UtilitiesFunctions
    {
        /// <summary>
        /// Never throws for an out-of-range index; it clamps instead. An empty list gives
        /// default(T), a negative index gives the first element, and a too-large index gives the
        /// last. For a list of 3 elements, index 5 returns list[2] and index -1 returns list[0].
        /// </summary>
        public static T getIndexOrDefault<T>(this List<T> list, int index)
        {
            if (list.Count <= 0) return default(T);
            if (index < 0) return list.FirstOrDefault();
            else if (index >= 0 && index < list.Count) return list[index];
            else return list.LastOrDefault();
        }

        #region Item list merge function

        //Phục vụ merge từ list fight reward thành list display item list. 1 item id xuất hiện chỉ được xuất hiện 1 lần
        //VD: 1 list gồm item id: (quantity) 1:3, 2:4, 1:3 -> 1: 6, 2: 4
        public static List<ItemDBEntity> getDisplayItemList(List<ItemDBEntity> realItemList)
        {
            // Only quantity is summed. Each input's quantityPoint is dropped, and every output
            // entity is built with 0 points.
            Dictionary<int, int> itemQuantityDictionary = new Dictionary<int, int>();
            foreach (ItemDBEntity item in realItemList)
            {
                if (itemQuantityDictionary.ContainsKey(item.itemId))
                {
                    itemQuantityDictionary[item.itemId] += item.quantity;
                }
                else
                {
                    itemQuantityDictionary[item.itemId] = item.quantity;
                }
            }

            List<ItemDBEntity> displayItemList = new List<ItemDBEntity>();

            foreach(KeyValuePair<int,int> itemQuantity in itemQuantityDictionary)
            {
                ItemDBEntity reward = new ItemDBEntity(itemQuantity.Key, itemQuantity.Value, 0);
                displayItemList.Add(reward);
            }

            return displayItemList;
        }

        /// <summary>
        /// Merges the items of the list by item id and returns, for each item, how many whole items
        /// the player actually gains, taking the player's current quantity points into account.
        /// Items that yield no whole item are left out.
        /// </summary>
        public static List<ItemDBEntity> getDisplayItemList(List<ItemDBEntity> realItemList, PlayerData playerData)
        {
            // A null realItemList gives an empty list. playerData is used without a null check, so
            // it must be set whenever realItemList is not null.
            List<ItemDBEntity> displayItemList = new List<ItemDBEntity>();
            if (realItemList != null)
            {
                // The merged entries are new entities, so the += below adds onto these copies and
                // not onto the caller's items.
                Dictionary<int, ItemDBEntity> itemQuantityDictionary = new Dictionary<int, ItemDBEntity>();
                foreach (ItemDBEntity item in realItemList)
                {
                    if (itemQuantityDictionary.ContainsKey(item.itemId))
                    {
                        itemQuantityDictionary[item.itemId].quantity += item.quantity;
                        itemQuantityDictionary[item.itemId].quantityPoint += item.quantityPoint;
                    }
                    else
                    {
                        ItemDBEntity newItem = new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint);
                        itemQuantityDictionary.Add(newItem.itemId, newItem);
                    }
                }

                foreach (ItemDBEntity item in itemQuantityDictionary.Values)
                {
                    // Points carry over from what the player already has. Say
                    // QUANTITY_POINT_TO_BECOME_ITEM is 10 and the player owns 3 items and 7
                    // points. A reward of 2 items and 5 points gives after = 3 + 2 + floor(12 /
                    // 10) = 6, so fullQuantity is 3. A reward made only of points can still yield
                    // a whole item.
                    int before = playerData.getItemQuantity(item.itemId);
                    int after = before + item.quantity;
                    float afterPoint = playerData.getItemQuantityPoint(item.itemId) + item.quantityPoint;
                    after += (int)System.Math.Floor(afterPoint / GameDefinitions.Instance.QUANTITY_POINT_TO_BECOME_ITEM);
                    int fullQuantity = after - before;
                    // Merged items whose total gain is zero or less are left out of the result.
                    if (fullQuantity > 0)
                    {
                        ItemDBEntity displayItem = new ItemDBEntity(item.itemId, fullQuantity, 0);
                        displayItemList.Add(displayItem);
                    }
                }
            }
            return displayItemList;
        }
        #endregion

        #region Drop and sweep display list

        /// <summary>
        /// Different from above, because this will process a nested list.
        /// All drop lists are processed first, then all sweep lists, accumulating on a copy
        /// of the player's items so that quantity points carry over between entries.
        /// </summary>
        public static List<DropAndSweepItemList> getDisplayItemList(List<DropAndSweepItemList> realItemList, PlayerData playerData)
        {
            // The result has one DropAndSweepItemList per input entry, at the same index. A null
            // input gives an empty list.
            List<DropAndSweepItemList> displayItemList = new List<DropAndSweepItemList>();
            if (realItemList != null)
            {
                // All gains are added to this clone. This lets quantities and points build up
                // across entries and between the drop and sweep passes without changing
                // playerData.itemDictionary.
                Dictionary<int, ItemDBEntity> playerItemsAfter = deepCloneItemDict(playerData.itemDictionary);
                // The output slots are made first, so both passes below can assign by listIndex.
                for (int listIndex = 0; listIndex < realItemList.Count; ++listIndex)
                {
                    displayItemList.Add(new DropAndSweepItemList());
                }

                //Below is how we process the drop item list
                for (int listIndex = 0; listIndex < realItemList.Count; ++listIndex)
                {
                    DropAndSweepItemList dropAndSweep = realItemList[listIndex];
                    List<ItemDBEntity> innerItemList = new List<ItemDBEntity>();
                    foreach (ItemDBEntity item in dropAndSweep.dropItemList)
                    {
                        // An item the player does not own yet starts at 0 quantity and 0 points in
                        // the clone, so later entries build on it.
                        if (!playerItemsAfter.ContainsKey(item.itemId))
                        {
                            playerItemsAfter.Add(item.itemId, new ItemDBEntity(item.itemId, 0, 0));
                        }
                        //Using similar the standard getDisplayItemList (which use playerData) to process one stackable item
                        int before = playerItemsAfter[item.itemId].quantity;
                        playerItemsAfter[item.itemId].quantity += item.quantity;
                        playerItemsAfter[item.itemId].quantityPoint += item.quantityPoint;
                        playerItemsAfter[item.itemId].refreshQuantityAndPoint();
                        // The gain is the change in quantity across the add and the
                        // refreshQuantityAndPoint call, so anything that call moves into quantity
                        // is shown. Entries with no whole-item gain are skipped, so an inner list
                        // can be empty.
                        int fullQuantity = playerItemsAfter[item.itemId].quantity - before;
                        if (fullQuantity > 0)
                        {
                            ItemDBEntity displayItem = new ItemDBEntity(item.itemId, fullQuantity, 0);
                            innerItemList.Add(displayItem);
                        }
                    }
                    displayItemList[listIndex].dropItemList = innerItemList;
                }

                //Below is how we process the sweep item list
                for (int listIndex = 0; listIndex < realItemList.Count; ++listIndex)
                {
                    DropAndSweepItemList dropAndSweep = realItemList[listIndex];
                    List<ItemDBEntity> innerItemList = new List<ItemDBEntity>();
                    foreach (ItemDBEntity item in dropAndSweep.sweepItemList)
                    {
                        // Same steps as the drop pass, but the clone already holds everything
                        // gained from all drop lists.
                        if (!playerItemsAfter.ContainsKey(item.itemId))
                        {
                            playerItemsAfter.Add(item.itemId, new ItemDBEntity(item.itemId, 0, 0));
                        }
                        //Using similar the standard getDisplayItemList (which use playerData) to process one stackable item
                        int before = playerItemsAfter[item.itemId].quantity;
                        playerItemsAfter[item.itemId].quantity += item.quantity;
                        playerItemsAfter[item.itemId].quantityPoint += item.quantityPoint;
                        playerItemsAfter[item.itemId].refreshQuantityAndPoint();
                        int fullQuantity = playerItemsAfter[item.itemId].quantity - before;
                        if (fullQuantity > 0)
                        {
                            ItemDBEntity displayItem = new ItemDBEntity(item.itemId, fullQuantity, 0);
                            innerItemList.Add(displayItem);
                        }
                    }
                    displayItemList[listIndex].sweepItemList = innerItemList;
                }
            }
            return displayItemList;
        }

        /// <summary>
        /// Makes a new ItemDBEntity for each value, so changes to the clone do not reach the
        /// original entries. Keys are rebuilt from each value's itemId, not copied from the
        /// original key.
        /// </summary>
        public static Dictionary<int, ItemDBEntity> deepCloneItemDict(Dictionary<int, ItemDBEntity> origin)
        {
            Dictionary<int, ItemDBEntity> retval = new Dictionary<int, ItemDBEntity>();
            foreach (KeyValuePair<int, ItemDBEntity> item in origin)
            {
                ItemDBEntity newItem = new ItemDBEntity(item.Value.itemId, item.Value.quantity, item.Value.quantityPoint);
                retval.Add(newItem.itemId, newItem);
            }
            return retval;
        }

        #endregion

        #region hero team type
        /// <summary>
        /// The substrings are tested in order and the first match wins, so an id containing both
        /// "Normal" and "Elite" gives CampaignNormal. An id with none of them leaves None and 0.
        /// </summary>
        public static void getNormalFightTeamType(out HeroTeamType teamType, out int teamIndex, NormalFightData fightData)
        {
            teamType = HeroTeamType.None;
            teamIndex = 0;

            if (fightData.episodeId.Contains("Normal"))
            {
                teamType = HeroTeamType.CampaignNormal;
            }
            else if (fightData.episodeId.Contains("Elite"))
            {
                teamType = HeroTeamType.CampaignElite;
            }
            else if (fightData.episodeId.Contains("Weekday"))
            {
                teamType = HeroTeamType.Weekday;
                // Only Weekday and Guild teams get a nonzero index: Weekday uses the chapter id
                // and Guild uses the stage id. Campaign teams keep index 0.
                teamIndex = fightData.chapterData.chapterId;
            }
            else if (fightData.episodeId.Contains("Guild"))
            {
                teamType = HeroTeamType.GuildDungeon;
                teamIndex = fightData.stageData.stageId;
            }
        }
        #endregion

        #region item

        /// <summary>
        /// Works like the playerData overload of getDisplayItemList without the player's holdings.
        /// Duplicates are summed into new entities, including their points, and then each merged
        /// entity is passed through refreshQuantityAndPoint.
        /// </summary>
        public static List<ItemDBEntity> rearrangeItemDBEntityList(List<ItemDBEntity> itemList)
        {
            Dictionary<int, ItemDBEntity> itemQuantityDictionary = new Dictionary<int, ItemDBEntity>();
            foreach (ItemDBEntity item in itemList)
            {
                if (itemQuantityDictionary.ContainsKey(item.itemId))
                {
                    itemQuantityDictionary[item.itemId].quantity += item.quantity;
                    itemQuantityDictionary[item.itemId].quantityPoint += item.quantityPoint;
                }
                else
                {
                    itemQuantityDictionary.Add(item.itemId, new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint));
                }
            }
            foreach (var item in itemQuantityDictionary)
            {
                item.Value.refreshQuantityAndPoint();
            }

            return itemQuantityDictionary.Values.ToList();
        }
        #endregion

        #region campaign
        /// <summary>
        /// Every condition is evaluated before the first false result returns. An empty condition
        /// dictionary counts as valid.
        /// </summary>
        public static bool campaignValidCheck(Dictionary<CampaignCondition, List<string>> conditions, PlayerData pData)
        {
            var campaigns = getCampaignValids(conditions, pData);
            foreach (var camp in campaigns)
            {
                if (!camp.item3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives one tuple per condition, holding the condition, its parameters and whether the
        /// player currently meets it.
        /// </summary>
        public static List<Core.DataStructures.DorvimexTuple<CampaignCondition, List<string>, bool>> getCampaignValids(Dictionary<CampaignCondition, List<string>> conditions, PlayerData pData)
        {
            List<Core.DataStructures.DorvimexTuple<CampaignCondition, List<string>, bool>> retval = new List<Core.DataStructures.DorvimexTuple<CampaignCondition, List<string>, bool>>();
            foreach (var c in conditions)
            {
                var valid = getOneCapaingValid(c.Key, c.Value, pData);
                retval.Add(new Core.DataStructures.DorvimexTuple<CampaignCondition, List<string>, bool>(c.Key, c.Value, valid));
            }

            return retval;
        }

        /// <summary>
        /// Only Progress and Level are checked; any other condition value passes. For both,
        /// param[0] must exist, or indexing throws.
        /// </summary>
        public static bool getOneCapaingValid(CampaignCondition condition, List<string> param, PlayerData pData)
        {
            if (condition == CampaignCondition.Progress)
            {
                string stageId = param[0];
                var result = pData.campaignQuotaContainer.checkStagePassed(stageId, pData);
                if (!result) return false;
            }
            else if (condition == CampaignCondition.Level)
            {
                // int.Parse throws on text that is not a number. The check passes when levels are
                // equal: a required "10" with player level 10 is met.
                int level = int.Parse(param[0]);
                if (level > pData.playerDBEntity.levelData.level)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region add time.
        public static System.DateTime getNextUpdateTime(System.DateTime fromTime, GiftResetType resetType, int resetParam)
        {
            // All reset times fall at 00:00:01, keeping the date parts of fromTime and dropping
            // its time of day. With KDays and resetParam 2, any time on one day gives 00:00:01 two
            // days later.
            if (resetType == GiftResetType.KDays)
            {
                System.DateTime retVal = new System.DateTime(fromTime.Year, fromTime.Month, fromTime.Day, 0, 0, 1);
                retVal = retVal.AddDays(resetParam);
                return retVal;
            }
            else if (resetType == GiftResetType.KMonth)
            {
                // Counts from the first of fromTime's month, so resetParam 1 gives 00:00:01 on the
                // first day of the next month.
                System.DateTime retVal = new System.DateTime(fromTime.Year, fromTime.Month, 1, 0, 0, 1);
                retVal = retVal.AddMonths(resetParam);
                return retVal;
            }
            else if (resetType == GiftResetType.ByWeekday)
            {
                // Searches from the day after fromTime, so a fromTime already on the target
                // weekday gives the same weekday one week later. resetParam is compared with
                // DayOfWeek as an int (Sunday 0 through Saturday 6). It must be in that range for
                // the loop to return.
                System.DateTime retVal = new System.DateTime(fromTime.Year, fromTime.Month, fromTime.Day, 0, 0, 1);
                while (true)
                {
                    retVal = retVal.AddDays(1);
                    if ((int)retVal.DayOfWeek == resetParam)
                    {
                        return retVal;
                    }
                }
            }
            // Any other reset type gives DateTime.MaxValue.
            return System.DateTime.MaxValue;
        }
        #endregion

        #region random list
        /// <summary>
        /// Returns a list among a list that contains N random items.
        /// </summary>
        public static List<T> GetRandomCountFromList<T>(List<T> input, int count)
        {
            // Picks are taken from a copy, so removing them does not change the caller's list.
            List<T> tempInput = new List<T>(input);
            List<T> output = new List<T>();
            // When count reaches or exceeds the list size, the input list itself is returned, in
            // its original order and not copied. A count of zero or less returns an empty list.
            if (count >= input.Count)
            {
                return input;
            }
            System.Random rnd = new System.Random();
            for (int i = 0; i < count; ++i)
            {
                // Each pick is removed from the copy, so a position is not drawn twice within one
                // call.
                T item = tempInput[rnd.Next(tempInput.Count)];
                output.Add(item);
                tempInput.Remove(item);
            }
            return output;
        }
        #endregion

        #region leaderboard
        /// <summary>
        /// Get leaderboard main type base on the current sub leaderboard type
        /// </summary>
        public static LeaderBoardMainType getLeaderBoardMainType(LeaderBoardType leaderboardType)
        {
            // Leaderboard types above 100 belong to the guild leaderboards
            if ((int)leaderboardType > 100) return LeaderBoardMainType.Guild;
            else return LeaderBoardMainType.Player;
        }
        #endregion
    }
}
