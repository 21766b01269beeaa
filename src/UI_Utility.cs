/*
 * Static helpers for UI screens, mostly reading player and hero data through DataManager and the
 * table managers. The equipment helpers work in layers. checkCombineAndEquip runs ordered checks
 * and returns the first failing code, and checkEquipIconStatus calls it twice with different
 * checks enabled to build icon flags. GetEquipmentStatus, with CheckEquipmentCanBeCombined,
 * decides whether an item is worn, wearable or craftable. Other methods compute stat differences,
 * pick the next shop refresh time, map shop ids to panels and change Image materials.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public static class UI_Utility
{
    /// <summary>
    /// Two passes keep the flags independent: the first enables only the level check and the second
    /// only the material check, so a low level does not hide a material shortage.
    /// </summary>
    public static void checkEquipIconStatus(HeroDBEntity hero, int pos, out bool isEquip, out bool levelEnough, out bool itemEnoughMark)
    {
        isEquip = false;
        levelEnough = false;
        itemEnoughMark = false;

        GameOPResultCode result = checkCombineAndEquip(hero, pos, true, false, false);
        // An equipped item sets isEquip and levelEnough and clears itemEnoughMark.
        if (result == GameOPResultCode.HeroEquipIsAlreadyExist)
        {
            isEquip = true;
            levelEnough = true;
            itemEnoughMark = false;
        }
        else
        {
            isEquip = false;
            if (result == GameOPResultCode.HeroLevelIsNotEnough)
            {
                levelEnough = false;
            }
            else
            {
                // Any other code, including HeroNotFound or ItemNotFound, also counts as enough
                // level here.
                levelEnough = true;
            }

            GameOPResultCode result2 = checkCombineAndEquip(hero, pos, false, true, false);

            if (result2 == GameOPResultCode.NoSufficentItems)
            {
                itemEnoughMark = false;
            }
            else
            {
                // In the same way, only NoSufficentItems clears the mark, and any other code
                // leaves it true.
                itemEnoughMark = true;
            }
        }
    }


    /// <summary>
    /// The checks run in a fixed order and the first failure is returned: null hero, missing slot,
    /// empty slot, already equipped, then level, materials and gold as enabled. Disabled checks are
    /// skipped, so EquipSuccess only means that the enabled checks passed.
    /// </summary>
    public static GameOPResultCode checkCombineAndEquip(HeroDBEntity hero, int pos, bool shouldCheckLevel = true, bool shouldCheckMaterial = true, bool shouldCheckGold = true)
    {
        HeroDBEntity heroModel = hero;

        ItemDBEntity equipment = null;
        if (hero == null)
        {
            return GameOPResultCode.HeroNotFound;
        }
        if (hero.equipItemDict.ContainsKey(pos))
        {
            equipment = heroModel.equipItemDict[pos];
        }
        else
        {
            return GameOPResultCode.HeroEquipPositionError;
        }
        if (equipment == null)
        {
            return GameOPResultCode.ItemNotFound;
        }

        // A non-negative enchantValue is treated as the item being worn, and the remaining checks
        // are not reached.
        if (equipment.enchantValue >= 0)
        {
            // Equipped

            return GameOPResultCode.HeroEquipIsAlreadyExist;
        }

        //英雄等级检定为必
        if (shouldCheckLevel)
        {
            bool enoughLevel = heroModel.levelData.level >= equipment.excelData.requireLevel;
            if (!enoughLevel)
            {
                return GameOPResultCode.HeroLevelIsNotEnough;
            }
        }

        //材料检定为选
        if (shouldCheckMaterial)
        {
            
            // Each material is compared separately with the player's stock, and the first
            // shortfall ends the check.
            foreach (ItemDBEntity item in equipment.excelData.combineMatrialsItemList)
            {
                bool enoughItem = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId) >= item.quantity;
                if (!enoughItem)
                {
                    return GameOPResultCode.NoSufficentItems;
                }
            }
        }
        if (shouldCheckGold)
        {
            //金币检定为选
            bool enoughGold = DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID) >= equipment.excelData.combineGoldPrice;
            if (!enoughGold)
            {
                return GameOPResultCode.NoSufficentGold;
            }
        }
        return GameOPResultCode.EquipSuccess;
    }

    /// <summary>
    /// The checks go in order: a null argument gives DonotHaveEquipment, a worn item gives
    /// AlreadyEquiped, and an owned copy gives Equipable or CannotEquipToHero by level. Failing
    /// those, the result is EquipmentCombinable if the materials suffice. For example, owning one
    /// copy at hero level 10 with requireLevel 15 gives CannotEquipToHero.
    /// </summary>
    public static EquipmentStatus GetEquipmentStatus(ItemDBEntity equip, HeroDBEntity hero)
    {
        if (equip == null || hero == null)
        {
            return EquipmentStatus.DonotHaveEquipment;
        }

        PlayerData player = DataManager.Instance.GetPlayerData;

        if (equip.enchantValue >= 0)
        {
            return EquipmentStatus.AlreadyEquiped;
        }

        int count = player.getItemQuantity(equip.itemId);

        bool hasEquip = false;

        //當前有裝備類型的物品
        if (count >= 1)
        {
            hasEquip = true;
        }

        //有裝備
        if (hasEquip)
        {
            //有裝備，可穿戴
            if (equip.excelData.requireLevel <= hero.levelData.level)
            {
                return EquipmentStatus.Equipable;
            }
            else
            {
                //有任何裝備東西，但達不到最低等級的限制
                return EquipmentStatus.CannotEquipToHero;
            }
        }
        else
        {
            //沒裝備，有碎片合成裝備條件
            bool CanBeCombined = CheckEquipmentCanBeCombined(equip);

            if (CanBeCombined)
            {
                return EquipmentStatus.EquipmentCombinable;
            }
        }

        // This is also reached when no copy is owned and the materials fall short.
        return EquipmentStatus.DonotHaveEquipment;
    }

    /// <summary>
    /// This check is recursive: a material the player lacks still counts if it can itself be
    /// combined in the required amount. For example, needing 2 of a material per item and asking
    /// for 3 items requires 6; with only 4 owned, the call recurses with quantity 6 and ignores the
    /// 4 already held. Each material is compared with the full stock, with nothing deducted for
    /// other materials. An item with no materials returns false, which ends the recursion.
    /// </summary>
    public static bool CheckEquipmentCanBeCombined(ItemDBEntity equipment, int quantity = 1)
    {
        PlayerData player = DataManager.Instance.GetPlayerData;
        //如果是可以合成装备，且含有碎片
        if (equipment.excelData.combineMatrialsItemList.Count > 0) {
            
            //一次性要算好材料是否满足
            bool isEnough = true;
            foreach (ItemDBEntity material in equipment.excelData.combineMatrialsItemList)
            {
                int requireAmount = material.quantity * quantity;
                int materialCount = player.getItemQuantity(material.itemId);
                if (materialCount < requireAmount)
                {
                    //材料不满足继续递归看装备是否满足
                    if (CheckEquipmentCanBeCombined(material, requireAmount))
                    {
                        continue;
                    }
                    else
                    {
                        isEnough = false;
                        // One unmet material is enough to fail, so the loop stops.
                        break;
                    }
                }
            }
            return isEnough;
        }
        return false;
    }

    /// <summary>
    /// Always produces a new dictionary: empty if either hero is null, otherwise holding five
    /// entries for life, physical and magic attack, and physical and magic armor.
    /// </summary>
    public static void CalculatingHeroStarData_AttributeDifference(HeroDBEntity beforeHero, HeroDBEntity afterHero, out Dictionary<AttributeType, float> resultDict)
    {
        resultDict = new Dictionary<AttributeType, float>();
        if (beforeHero == null || afterHero == null)
        {
            return;
        }
        AttributeType attType = AttributeType.None;
        float difference = 0f;

        attType = AttributeType.Life;
        difference = GetHeroStarDataHeroAttributeDifference(beforeHero, afterHero, attType);
        resultDict.Add(attType, difference);

        attType = AttributeType.PhysicalAttack;
        difference = GetHeroStarDataHeroAttributeDifference(beforeHero, afterHero, attType);
        resultDict.Add(attType, difference);

        attType = AttributeType.PhysicalArmor;
        difference = GetHeroStarDataHeroAttributeDifference(beforeHero, afterHero, attType);
        resultDict.Add(attType, difference);

        attType = AttributeType.MagicAttack;
        difference = GetHeroStarDataHeroAttributeDifference(beforeHero, afterHero, attType);
        resultDict.Add(attType, difference);

        attType = AttributeType.MagicArmor;
        difference = GetHeroStarDataHeroAttributeDifference(beforeHero, afterHero, attType);
        resultDict.Add(attType, difference);
    }

    /// <summary>
    /// Each side is its level base value times its star attribute value. For example, base 100 with
    /// star 1.2 before (120) and base 100 with star 1.5 after (150) give 30. The result is 0 when
    /// any of the four tables lacks the attribute, so 0 can mean missing data as well as no change.
    /// </summary>
    public static float GetHeroStarDataHeroAttributeDifference(HeroDBEntity beforeHero, HeroDBEntity afterHero, AttributeType attType)
    {
        Dictionary<AttributeType, float> beforeHeroLevelData = beforeHero.levelData.heroLevelData.heroLevelAttributeBase;
        Dictionary<AttributeType, float> afterHeroLevelData = afterHero.levelData.heroLevelData.heroLevelAttributeBase;

        Dictionary<AttributeType, float> beforeHeroStarData = beforeHero.starEntity.levelAttribute;
        Dictionary<AttributeType, float> afterHeroStarData = afterHero.starEntity.levelAttribute;

        if (beforeHeroLevelData.ContainsKey(attType) && afterHeroLevelData.ContainsKey(attType) && beforeHeroStarData.ContainsKey(attType) && afterHeroStarData.ContainsKey(attType))
        {
            float beforeLevelValue = beforeHeroLevelData[attType];
            float afterLevelValue = afterHeroLevelData[attType];

            float beforeStarValue = beforeHeroStarData[attType];
            float afterStarValue = afterHeroStarData[attType];

            float starAfterRank = beforeLevelValue * beforeStarValue;
            float starAfterBreak = afterLevelValue * afterStarValue;

            float difference = starAfterBreak - starAfterRank;

            return difference;
        }
        return 0f;
    }

    //如果该队伍初始有英雄（>0），展开队伍页面
    public static bool CheckIfShowHeroTeam(HeroTeamDBEntity heroTeam)
    {
        // A null team counts as empty.
        if (heroTeam != null && heroTeam.heroList.Count > 0)
        {
            return true;
        }
        return false;
    }

    public static PlayerLevelExcelEntity GetPlayerExcelData(int level)
    {
        Dictionary<int, PlayerLevelExcelEntity> table = PlayerLevelExcelManager.Instance.GetTable;
        // An unknown level gives null rather than throwing.
        if (table.ContainsKey(level))
        {
            PlayerLevelExcelEntity data = table[level];

            return data;
        }
        return null;
    }

    public static int GetSpecialChapterEnergyCost(string chapterId)
    {
        SortedDictionary<int, CampaignStageExcelEntity> stageDictInChapter = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterId);

        if (stageDictInChapter.Count > 0)
        {
            // Stages are sorted by key, so First is the stage with the smallest key, and a chapter
            // without stages costs 0.
            CampaignStageExcelEntity stage = stageDictInChapter.Values.First();
            return stage.totalEnergy;
        }
        
        return 0;
    }

    public static void GainMultipleItemToPlayer(List<ItemDBEntity> itemList)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        for (int i = 0; i < itemList.Count; i++)
        {
            ItemDBEntity item = itemList[i];
            // Each item is granted through its own GainItemGOP, in list order, with its quantity
            // and quantityPoint.
            GainItemGOP op = new GainItemGOP(item.itemId, item.quantity, item.quantityPoint);
            op.execute(playerData);
        }
    }

    /// <summary>
    /// 取得任务记录对应的副本
    /// </summary>
    /// <param name="missionData"></param>
    /// <returns></returns>
    public static CampaignStageExcelEntity GetMissionRecordStage(MissionRecordDBEntity missionData)
    {
        List<string> requireParams = missionData.excelData.requireParams;
        // The first requirement parameter is taken as the stage id, and an empty list makes this
        // index throw.
        string stageId = requireParams[0];
        CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(stageId);
        return stage;
    }

    /// <summary>
    /// 創造一個只有Star畫面用的英雄
    /// </summary>
    public static HeroDBEntity CreateFakeHeroFromExcel(HeroExcelEntity heroExcel)
    {
        // Only the id, rank 1 and the starting star are set; every other field keeps the value
        // from the constructor.
        HeroDBEntity hero = new HeroDBEntity();
        hero.heroId = heroExcel.id;
        hero.rank = 1;
        hero.star = heroExcel.startingStar;
        return hero;
    }

    public static HeroDBEntity CreateFakeHero(int heroId,  int level, int rank, int star)
    {
        HeroDBEntity hero = new HeroDBEntity();
        hero.heroId = heroId;
        hero.levelData.level = level;
        hero.rank = rank;
        hero.star = star;
        return hero;
    }

    /// <summary>
    /// 取得商店型態下一次的刷新時間（自動刷新非高額）
    /// </summary>
    public static string GetShopNextRefreshTime(MerchantExcelEntity shopData)
    {
        if (shopData == null)
        {
            return string.Empty;
        }

        if (shopData.autoRefreshTime.eventList.Count <= 0)
        {
            //無資料。預設無自動刷新的商店，不應該呼叫此函數。不該進來
            return string.Empty;
        }

        DateTimeEventList listObj = shopData.autoRefreshTime;
        List<DateTimeEvent> list = listObj.eventList;

        // Now and each entry go through the same ConvertToHours_Minutes_DateTime conversion, so
        // they are compared on one basis.
        DateTime now = DateTime.Now;

        long nearestDiffTick = long.MaxValue;
        int resultIndex = 0;
        DateTime modNowTime = TimeStringConvertor.ConvertToHours_Minutes_DateTime(now);

        bool isNextDay = true;
        for (int i = 0; i < list.Count; i++)
        {
            DateTimeEvent item = list[i];
            DateTime rawDateTime = item.startTime;
            DateTime stamp = TimeStringConvertor.ConvertToHours_Minutes_DateTime(rawDateTime);

            //先找正數
            if (stamp.Ticks > modNowTime.Ticks)
            {
                // Among entries later than now, the smallest gap wins, and because of <= a later
                // list entry wins a tie. For example, entries 09:00 and 21:00 at 12:00 give 21:00.
                long ticksDiff = stamp.Ticks - modNowTime.Ticks;
                long absoluteDiff = GetAbsoluteValue(ticksDiff);
                if (absoluteDiff <= nearestDiffTick)
                {
                    nearestDiffTick = absoluteDiff;
                    resultIndex = i;
                }
            }

            //如果時間列表裡面的時間，都小於now，表示沒有正數存在，代表沒有下個時間。要拉下一日
            if (modNowTime.Ticks <= stamp.Ticks)
            {
                // Any entry at or after now clears isNextDay, and an entry exactly equal to now
                // clears it without being chosen.
                isNextDay = false;
            }
        }

        //如果是下一日，直接取第一個
        if (isNextDay)
        {
            // When every entry is earlier, the first entry in list order is used, so at 22:00 the
            // example above gives 09:00.
            resultIndex = 0;
        }

        DateTime rawResultTime = list[resultIndex].startTime;

        // The raw startTime of the chosen entry is formatted, not the converted stamp.
        return TimeStringConvertor.DateTimeToFormat_HH_mm(rawResultTime);
    }

    /// <summary>
    /// Zero and negative values are negated; the caller above only passes positive differences.
    /// </summary>
    public static long GetAbsoluteValue(long value)
    {
        if (value > 0)
        {
            return value;
        }
        return value * -1;
    }

    /// <summary>
    /// 获得碎片需要的数量
    /// </summary>
    /// <returns>The combine required amount.</returns>
    /// <param name="itemScrap">Item scrap.</param>
    public static int GetCombineRequiredAmount(ItemDBEntity itemScrap)
    {
        // The result is the value of the last pair the enumeration yields, or 0 when the scrap has
        // no target item or the target has no materials.
        int baseValue = 0;
        ItemExcelEntity targetItem = itemScrap.excelData.getScrapTargetItem;
        if (targetItem != null)
        {
            int itemTypeAmount = 0;
            foreach (KeyValuePair<int, int> item in targetItem.combineMaterials)
            {
                baseValue = item.Value;
                itemTypeAmount++;
            }
            if (itemTypeAmount > 1)
            {
            }
        }
        return baseValue;
    }

    #region UI公用

    /// <summary>
    /// 将字符串中的[RES]替换为资源内容
    /// </summary>
    /// <returns>The string with resource content.</returns>
    /// <param name="targetContent">Target content.</param>
    /// <param name="replaceContent">Replace content.</param>
    public static string ReplaceStringWithResourceContent(string targetContent, string replaceContent)
    {
        // Null or empty input gives an empty string; otherwise every [RES] occurrence is replaced.
        if (targetContent == string.Empty || targetContent == null)
        {
            return string.Empty;
        }
        string targetString = "[RES]";
        string resultContent = targetContent.Replace(targetString, replaceContent);

        return resultContent;
    }

    /// <summary>
    /// 调色板的百分比转入image填充数值（填充多少圈，则代表百分比0-1）
    /// </summary>
    /// <returns>The percentage to image fill amount.</returns>
    /// <param name="input">Input.</param>
    public static float ConvertPercentageToImageFillAmount(float input)
    {
        // Divides by 100 without clamping, so 75 gives 0.75 and 150 gives 1.5.
        return input / 100f;
    }

    /// <summary>
    /// 改变灰阶效果的百分比，使用FillAmount方式为1/8 - 1即为最正常亮度
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="effectAmount">Effect amount.</param>
    public static void ChangeMaterialGreyScaleEffectAmount(Image item, float effectAmount)
    {
        if (item == null)
        {
            return;
        }
        // Sets the float property named Effect Amount on the image's current material, and does
        // nothing when there is no material.
        Material mat = item.material;
        if (mat != null)
        {
            float currentValue = mat.GetFloat("Effect Amount");
            currentValue = effectAmount;
            mat.SetFloat("Effect Amount", currentValue);
        }
    }

    /// <summary>
    /// 换一个Image显示的材质，通过枚举取得材质
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="matName">Mat name.</param>
    public static void ChangeImageMaterial(this Image item, MaterialName matName)
    {
        if (item == null)
        {
            return;
        }

        // As an extension method, this loads the material from ImageLoader by enum and replaces
        // the Image's material with it.
        Material mat = ImageLoader.LoadMaterial(matName);
    
        item.material = mat;
        Shader shader = mat.shader;
    }

    public static PanelName ShopIdToPanelName(string id)
    {
        // The ids are compared in order and the first match wins; an unknown id falls back to
        // NormalShop.
        PanelName goToPanel = PanelName.NormalShop;
        if (id == GameDefinitions.Instance.BASIC_MERCHANT_ID)
        {
            goToPanel = PanelName.NormalShop;
        }
        else if (id == GameDefinitions.Instance.ARENA_MERCHANT_ID)
        {
            goToPanel = PanelName.PVPShop;
        }
        else if (id == GameDefinitions.Instance.RAID_MERCHANT_ID)
        {
            goToPanel = PanelName.FarQuestShop;
        }
        else if (id == GameDefinitions.Instance.BLACK_MERCHANT_ID)
        {

            goToPanel = PanelName.BlackShop;
        }
        else if (id == GameDefinitions.Instance.RECYCLE_MERCHANT_ID)
        {
            goToPanel = PanelName.RecycleShop;
        }
        return goToPanel;
    }
    #endregion
}
