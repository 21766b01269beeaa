/*
 * Static helpers for game UI and analytics. One finds a component by hierarchy path, and another
 * builds one clickable UI entry per place an item can be obtained, using merchant stock, far-quest
 * drops and drop stages. A third reports one of four memory figures per call, and the last turns
 * item grants or costs into signed per-metric totals. The only shared state is testingType, which
 * ShowTextureSize advances on each call.
 */
using System.Collections.Generic;
using System;
using Dorvimex;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using UnityEngine;
using Dorvimex.Core;
using Dorvimex.Core.Data;

public class Utility
{

    /// <summary>
    /// Number of readout modes ShowTextureSize cycles through. Because testingType is advanced
    /// before use, successive calls report Total, Reserved, Unuse Reserved, Texture, then Total
    /// again.
    /// </summary>
    const int totalTestType = 4;
    /// <summary>
    /// Static, so the current mode persists across calls for the lifetime of the process.
    /// </summary>
    static int testingType;

    public static T TryToGetComponent<T>(GameObject obj, string transformHierarchy) where T : Component
    {
        // Transform.Find takes a slash-separated path relative to obj. The method returns null
        // both when the path matches nothing and when the found object has no T.
        var t = obj.transform.Find(transformHierarchy);
        if (t == null) 
        {
            return null;
        }
        else
        {
            return t.GetComponent<T>();
        }
    }

    /// <summary>
    /// 填充獲得來源商人、副本資訊到ui
    /// </summary>
    /// <param name="item"></param>
    public static List<EquipMaterialGetFromItem> fillItemComeFromData(ItemExcelEntity item, GameObject parentGameObject, Action<EquipMaterialGetFromItem> onClick) 
    {
        // Entries are appended in a fixed order: merchants, at most one far-quest drop, ByChapter
        // stages, then NoLimit and ByStage stages. Callers receive them in that order.
        var arr = new List<EquipMaterialGetFromItem>();
        // Only merchants whose id is in this set become sources. Any other merchant selling the
        // item is ignored.
        var otherAppowMerchant = new HashSet<string>() { "ArenaMerchant", "RaidMerchant" };
        var merchantArray = new HashSet<string>();
        foreach (var merchantItem in MerchantItemsExcelManager.Instance.GetList)
        {
            // Availability is checked against the current player's data, so the result depends on
            // player state at call time.
            foreach (var x in merchantItem.getAllAvalibleSellingItems(DataManager.Instance.GetPlayerData))
            {
                if (x.itemId == item.id)
                {
                    // The HashSet check keeps a merchant from being listed twice. The break stops
                    // scanning that merchant's items once it has been recorded.
                    if (otherAppowMerchant.Contains(merchantItem.merchantId) && !merchantArray.Contains(merchantItem.merchantId))
                    {
                        merchantArray.Add(merchantItem.merchantId);
                        break;
                    }
                }
            }
        }

        foreach (var merchantId in merchantArray)
        {
            // Merchant ids with no MerchantExcelEntity are skipped without producing an entry.
            var mEntity = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(merchantId);
            if (mEntity != null)
            {
                // Each source gets its own freshly loaded prefab instance, configured through the
                // SetParameter overload matching the source type.
                var mainUIObject = UI_PrefabLoader.Load(PrefabName.EquipMaterialGetFromItem);
                var com = mainUIObject.GetComponent<EquipMaterialGetFromItem>();
                com.SetParameter(mEntity, onClick);
                arr.Add(com);
            }
        }

        // Because of the break, only the first far-quest drop row whose itemId matches becomes an
        // entry.
        foreach (var d in FarQuestDropExcelManager.Instance.GetList) //遠端
        {
            if (d.itemId == item.id)
            {
                var mainUIObject = UI_PrefabLoader.Load(PrefabName.EquipMaterialGetFromItem);
                var com = mainUIObject.GetComponent<EquipMaterialGetFromItem>();
                com.SetParameter(d, onClick);
                arr.Add(com);
                break;
            }
        }

        var stages = item.getDropStageList;

        #region 章節
        foreach (var stage in stages)
        {
            // Stages are walked twice so that every ByChapter stage is listed before any per-stage
            // entry.
            if (stage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
            {
                var mainUIObject = UI_PrefabLoader.Load(PrefabName.EquipMaterialGetFromItem);
                var com = mainUIObject.GetComponent<EquipMaterialGetFromItem>();
                com.SetParameter(stage, onClick);
                arr.Add(com);
            }
        }
        #endregion

        #region 查詢關卡
        foreach (var stage in stages)
        {
            // Stages with a replay type other than ByChapter, NoLimit or ByStage produce no entry.
            if (stage.campaignReplayAbleType == CampaignReplayAbleType.NoLimit || stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                var mainUIObject = UI_PrefabLoader.Load(PrefabName.EquipMaterialGetFromItem);
                var com = mainUIObject.GetComponent<EquipMaterialGetFromItem>();
                com.SetParameter(stage, onClick);
                arr.Add(com);
            }
        }
        #endregion 

        // If nothing was found, a single entry configured only with the click handler is added, so
        // the returned list is never empty.
        if (arr.Count == 0)
        {
            var mainUIObject = UI_PrefabLoader.Load(PrefabName.EquipMaterialGetFromItem);
            var com = mainUIObject.GetComponent<EquipMaterialGetFromItem>();
            com.SetParameter(onClick);
            arr.Add(com);
        }

        foreach (var item2 in arr)
        {
            // With a null parent the entries stay unparented. Otherwise scale and local position
            // are reset after SetParent, which by default keeps the world transform.
            if (parentGameObject != null)
            {
                item2.transform.SetParent(parentGameObject.transform);
                item2.transform.localScale = Vector3.one;
                item2.transform.localPosition = Vector3.zero;
            }
        }

        return arr;
    }

    /// <summary>
    /// Each call measures one quantity: either the summed runtime size of the filtered textures, or
    /// one of the Profiler's allocated, reserved or unused-reserved totals. It then formats the
    /// value as MB and GB.
    /// </summary>
    static public void ShowTextureSize()
    {
        var memoryStr = "None";
        uint totalMemory = 0;
        testingType = (testingType + 1) % totalTestType;

        if (testingType == 0)
        {
            // 先取得所有的Texture，並且排除掉Hidden(Editor功能腳本剛需的貼圖)與DoNotSave(Asset的預載貼圖)
            HideFlags hideAndDontSaveInInspector = HideFlags.HideAndDontSave | HideFlags.HideInInspector;
            HideFlags all = HideFlags.HideAndDontSave;
            HideFlags keptInBuild = HideFlags.HideInHierarchy | HideFlags.DontSaveInEditor | HideFlags.NotEditable | HideFlags.DontUnloadUnusedAsset;
            // FindObjectsOfTypeAll also returns assets and internal objects outside the scene. The
            // filter below skips only textures whose hideFlags equal one of these three
            // combinations exactly, not textures that merely include those bits.
            UnityEngine.Object[] textureObjs = Resources.FindObjectsOfTypeAll(typeof(Texture));
            List<Texture> textures = new List<Texture>();
            foreach (UnityEngine.Object o in textureObjs)
            {
                Texture g = (Texture)o;
                // Editor功能腳本剛需的貼圖
                if (g.hideFlags == all || g.hideFlags == hideAndDontSaveInInspector || g.hideFlags == keptInBuild) continue;

                textures.Add(g);
            }
            textures.Sort((Texture x, Texture y) => { return Profiler.GetRuntimeMemorySize(x).CompareTo(Profiler.GetRuntimeMemorySize(y)); });

            int txSize; uint sumTexSize = 0;
            foreach (Texture g in textures)
            {
                txSize = Profiler.GetRuntimeMemorySize(g);
                // Convert.ToUInt32 throws OverflowException for a negative int, and the uint sum
                // wraps silently if the total exceeds about 4 GB.
                sumTexSize += Convert.ToUInt32(txSize);
            }

            memoryStr = "Texture";
            totalMemory = Convert.ToUInt32(sumTexSize);

        }
        else if (testingType == 1)
        {
            // Modes 1 to 3 take the totals directly from the Profiler; no texture enumeration
            // happens.
            totalMemory = Profiler.GetTotalAllocatedMemory();
            memoryStr = "Total";
        }
        else if (testingType == 2)
        {
            totalMemory = Profiler.GetTotalReservedMemory();
            memoryStr = "Reserved";
        }
        else if (testingType == 3)
        {
            totalMemory = Profiler.GetTotalUnusedReservedMemory();
            memoryStr = "Unuse Reserved";
        }
        else
        {
            totalMemory = 0;
            memoryStr = "None";
        }

        // Dividing by 1048576 (1024²) gives MB and by 1073741824 (1024³) gives GB. For example,
        // 536870912 bytes formats as 512MB = 0.5GB.
        var result = string.Format("{0} TotalMemory = {1}MB = {2}GB", memoryStr, (float)(totalMemory) / 1048576, (float)(totalMemory) / 1073741824).ToString();
        
    }


    /// <summary>
    /// 道具寶箱進入遊戲的射箭
    /// </summary>
    public static Dictionary<MetricName, string> GetMetricDicByItem(Dorvimex.Game.Entity.ItemDBEntity item, bool isGain = true)
    {
        // A single item is wrapped in a one-element list so that it shares the list version's
        // aggregation.
        var list = new List<Dorvimex.Game.Entity.ItemDBEntity>();
        list.Add(item);
        return GetMetricDicByItemList(list, isGain);
    }

    /// <summary>
    /// 道具寶箱進入遊戲的射箭
    /// </summary>
    public static Dictionary<MetricName, string> GetMetricDicByItemList(List<Dorvimex.Game.Entity.ItemDBEntity> itemList, bool isGain = true)
    {
        // The sign multiplier records losses as negative totals. For example, isGain false with
        // quantity 30 adds -30.
        int mul = isGain ? 1 : -1;

        // Totals are stored as strings, so each addition parses the running value, adds to it and
        // writes it back. Items whose id matches no case add nothing, so an empty or unmatched
        // list yields an empty dictionary.
        var result = new Dictionary<MetricName, string>();
        foreach (var itemDB in itemList)
        {
            // Several ids map to the same metric and accumulate into one entry. For example, id
            // 4001 with quantity 2 plus id 4003 with quantity 3 gives amount_EnergyDrink "5".
            switch (itemDB.itemId)
            {
                case 4001:
                case 4002:
                case 4003:
                case 4004:
                case 4005:
                case 4006:
                    {
                        if (!result.ContainsKey(MetricName.amount_EnergyDrink))
                        {
                            result.Add(MetricName.amount_EnergyDrink, "0");
                        }

                        // The key is seeded with "0" just above, so int.Parse always has a value
                        // to read.
                        result[MetricName.amount_EnergyDrink] = (int.Parse(result[MetricName.amount_EnergyDrink]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 4008:
                case 4009:
                case 4010:
                case 4011:
                case 4012:
                    {
                        if (!result.ContainsKey(MetricName.amount_ExpPotion))
                        {
                            result.Add(MetricName.amount_ExpPotion, "0");
                        }
                        result[MetricName.amount_ExpPotion] = (int.Parse(result[MetricName.amount_ExpPotion]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 2:
                    {
                        if (!result.ContainsKey(MetricName.Diamond))
                        {
                            result.Add(MetricName.Diamond, "0");
                        }
                        result[MetricName.Diamond] = (int.Parse(result[MetricName.Diamond]) + mul * itemDB.quantity).ToString(); ;
                    }
                    break;
                case 3:
                    {
                        if (!result.ContainsKey(MetricName.amount_Exp))
                        {
                            result.Add(MetricName.amount_Exp, "0");
                        }
                        result[MetricName.amount_Exp] = (int.Parse(result[MetricName.amount_Exp]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 1:
                    {
                        if (!result.ContainsKey(MetricName.Gold))
                        {
                            result.Add(MetricName.Gold, "0");
                        }
                        result[MetricName.Gold] = (int.Parse(result[MetricName.Gold]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 4:
                    {
                        if (!result.ContainsKey(MetricName.Ap))
                        {
                            result.Add(MetricName.Ap, "0");
                        }
                        result[MetricName.Ap] = (int.Parse(result[MetricName.Ap]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 5:
                    {
                        if (!result.ContainsKey(MetricName.amount_VipExp))
                        {
                            result.Add(MetricName.amount_VipExp, "0");
                        }
                        result[MetricName.amount_VipExp] = (int.Parse(result[MetricName.amount_VipExp]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 4042:
                case 4043:
                case 4044:
                case 4045:
                case 4046:
                case 4047:
                    {
                        if (!result.ContainsKey(MetricName.HeroExp))
                        {
                            result.Add(MetricName.HeroExp, "0");
                        }
                        // Hero experience is weighted by the item's ItemIncreaseHeroExp base
                        // value, so three items with base value 100 add 300. The indexer requires
                        // that attribute to be present in itemAttributes.
                        result[MetricName.HeroExp] = (int.Parse(result[MetricName.HeroExp]) + mul * itemDB.quantity * itemDB.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue ).ToString();
                    }
                    break;
                case 11:
                    {
                        if (!result.ContainsKey(MetricName.ArenaToken))
                        {
                            result.Add(MetricName.ArenaToken, "0");
                        }
                        result[MetricName.ArenaToken] = (int.Parse(result[MetricName.ArenaToken]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 202:
                    {
                        if (!result.ContainsKey(MetricName.amount_FriendShipPoint))
                        {
                            result.Add(MetricName.amount_FriendShipPoint, "0");
                        }
                        result[MetricName.amount_FriendShipPoint] = (int.Parse(result[MetricName.amount_FriendShipPoint]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 211:
                    {
                        if (!result.ContainsKey(MetricName.GuildExp))
                        {
                            result.Add(MetricName.GuildExp, "0");
                        }
                        result[MetricName.GuildExp] = (int.Parse(result[MetricName.GuildExp]) + mul * itemDB.quantity).ToString();
                    }
                    break;
                case 61:
                    {
                        if (!result.ContainsKey(MetricName.GuildToken))
                        {
                            result.Add(MetricName.GuildToken, "0");
                        }
                        result[MetricName.GuildToken] = (int.Parse(result[MetricName.GuildToken]) + mul * itemDB.quantity).ToString();
                    }
                    break;
            }
        }

        // Metrics appear only for item ids present in the input, each holding the signed sum
        // across all matching items.
        return result;
    }


}
