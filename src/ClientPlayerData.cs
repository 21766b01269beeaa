/*
 * Holds one player's saved client preferences, such as feature-guide flags, read activities, sort
 * order, battle speeds and AI states, serialized with protobuf as part of ClientCacheData's
 * tables. Guide flags are keyed by feature name, and SubSystemType overloads convert to that name
 * through ToString. Each guide lookup also fetches the matching LevelConstraintExcelEntity by the
 * same name, and getGuideEnableTable builds on that to return the enabled features with their
 * entities.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

[ProtoContract]
public class ClientPlayerData
{
    #region === 存檔資料 ===

    /// <summary>
    /// 已出現過的子系統引導
    /// </summary>
    [ProtoMember(10)]
    public Dictionary<string, bool> subSystemGuideTable = new Dictionary<string, bool>();

    /// <summary>
    /// 已讀取的活動
    /// </summary>
    [ProtoMember(21)]
    public Dictionary<int, bool> activityReadTable = new Dictionary<int, bool>();

    // 英雄列表排序方式
    [ProtoMember(30)]
    public HeroSortingType heroSortType;
    [ProtoMember(50)]
    public float BattleSpeed = 1;
    [ProtoMember(60)]
    public float PVPBattleSpeed = 1;
    [ProtoMember(70)]
    public bool isKickOn = false;

    [ProtoMember(40)]
    public GemAIController.AIState AIState;
    /// <summary>
    /// Tag 45 sits between 40 and 50. The saved file matches fields by tag, so field order in the
    /// class does not matter.
    /// </summary>
    [ProtoMember(45)]

    public ReGem_AIController.AIState reAIState;

    #endregion

    #region === 取得方法 ===

    /// <summary>
    /// 判斷功能導引有無開啟
    /// </summary>
    /// <param name="systemType">功能種類</param>
    /// <returns>開啟</returns>
    public bool getGuideEnable(SubSystemType systemType, out LevelConstraintExcelEntity entity)
    {
        // The enum's ToString name must match the string key used by the string overload and the
        // excel lookup.
        return getGuideEnable(systemType.ToString(), out entity);
    }

    /// <summary>
    /// 判斷功能導引有無開啟
    /// </summary>
    /// <param name="name">功能名稱</param>
    /// <returns>開啟</returns>
    public bool getGuideEnable(string name, out LevelConstraintExcelEntity entity)
    {
        // The entity is looked up even when the flag is false or absent, so callers always get the
        // lookup result for that name.
        entity = LevelConstraintExcelManager.Instance.GetDataByID(name);
        // True only when the name has been recorded and its flag is true.
        return subSystemGuideTable.ContainsKey(name) && subSystemGuideTable[name];
    }

    /// <summary>
    /// 設定功能導引是否開啟
    /// </summary>
    /// <param name="systemType">功能種類</param>
    public void setGuideEnable(SubSystemType systemType, bool isEnable)
    {
        setGuideEnable(systemType.ToString(), isEnable);
    }

    /// <summary>
    /// 設定功能導引是否開啟
    /// </summary>
    /// <param name="name">功能名稱</param>
    public void setGuideEnable(string name, bool isEnable)
    {
        // Inserts the name on first use and overwrites it afterwards, so repeated calls never
        // throw on a duplicate key.
        if (subSystemGuideTable.ContainsKey(name))
        {
            subSystemGuideTable[name] = isEnable;
        }
        else
        {
            subSystemGuideTable.Add(name, isEnable);
        }
    }

    /// <summary>
    /// 判斷所有功能導引的狀況
    /// </summary>
    /// <returns>所有功能導引的狀態的Dictionary</returns>
    public Dictionary<string, LevelConstraintExcelEntity> getGuideEnableTable()
    {
        Dictionary<string, LevelConstraintExcelEntity> subSystemTable = new Dictionary<string, LevelConstraintExcelEntity>();

        foreach (KeyValuePair<string, bool> temp in subSystemGuideTable)
        {
            LevelConstraintExcelEntity entity = null;
            // Names stored as false are skipped, so the result holds only enabled guides, each
            // mapped to its looked-up entity.
            if (getGuideEnable(temp.Key, out entity))
            {
                subSystemTable.Add(temp.Key, entity);
            }
        }

        return subSystemTable;
    }

    #endregion

    /// <summary>
    /// 設定為已讀
    /// </summary>
    /// <param name="activityId">活動ID</param>
    public void setActivitiyRead(int activityId)
    {
        if (!activityReadTable.ContainsKey(activityId))
        {
            activityReadTable.Add(activityId, true);
        }
        activityReadTable[activityId] = true;
    }

    /// <summary>
    /// 取得是否已讀
    /// </summary>
    /// <param name="activityId">活動ID</param>
    /// <returns>是否已讀</returns>
    public bool getActivitiyRead(int activityId)
    {
        // Unknown ids read as false without adding an entry.
        return activityReadTable.ContainsKey(activityId) ? activityReadTable[activityId] : false;
    }
    
    /// <summary>
    /// 通知經驗與等級變化的callback
    /// </summary>
    public Action<Queue<DorvimexTuple<PlayerLevelExpData,PlayerLevelExpData>>,Queue<LevelConstraintExcelEntity>,Queue<LevelConstraintExcelEntity>> levelUpCallback;
}
