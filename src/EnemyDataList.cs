/*
 * Holds static tables for the current battle: BattleUnitData keyed by id, character prefabs keyed
 * by prefab name, and the wave lists. The stage initializers collect the distinct monster ids from
 * their waves and build one BattleUnitData per id from the monster table. Each distinct prefab is
 * then loaded once through getCharacterPrefab, and names that return null are skipped. The hero
 * overload keys units by heroId instead. initialize builds placeholder elites from
 * GameplayPrefabHandler's enemy prefabs, keyed by index. The initializers replace the static
 * fields, so the most recent call defines what the battle reads.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroDBEntity = Dorvimex.Game.Entity.HeroDBEntity;
using StageWaveEntry = Dorvimex.Game.Entity.StageWaveEntry;
using NormalFightData = Dorvimex.Game.IngameData.NormalFightData;
using SingleHeroFightData = Dorvimex.Game.Entity.SingleHeroFightData;
using StageWaveExcelEntity = Dorvimex.Game.Entity.StageWaveExcelEntity;
using FarQuestWaveExcelEntity = Dorvimex.Game.Entity.FarQuestWaveExcelEntity;
using MonsterExcelEntity = Dorvimex.Game.Entity.MonsterExcelEntity;
using MonsterExcelManager = Dorvimex.Game.Entity.MonsterExcelManager;
using FarQuestFightData = Dorvimex.Game.IngameData.FarQuestFightData;
using RaidBossDBEntity = Dorvimex.Game.Entity.RaidBossDBEntity;

public class EnemyDataList
{
    /// <summary>
    /// Keyed by monster id, by heroId in the hero overload, or by prefab index in initialize.
    /// </summary>
    public static Dictionary<int, BattleUnitData> DataTable = new Dictionary<int, BattleUnitData>();
    /// <summary>
    /// Keyed by m_prefabName. Names whose prefab was not found have no entry.
    /// </summary>
    public static Dictionary<string, GameObject> PrefabTable = new Dictionary<string, GameObject>();

    /// <summary>
    /// One inner list per wave, in stage order. The NormalFightData overload appends a raid boss
    /// wave after the stage waves.
    /// </summary>
    public static List<List<StageWaveEntry>> waveData = new List<List<StageWaveEntry>>();

    /// <summary>
    /// Empties all three tables in place rather than replacing them.
    /// </summary>
    public static void Clear()
    {
        DataTable.Clear();
        PrefabTable.Clear();
        waveData.Clear();
    }

    public static void initialize()
    {
        if (DataTable != null)
        {
            DataTable.Clear();
        }
        else
        {
            DataTable = new Dictionary<int, BattleUnitData>();
        }

        for (int i = 0; i < GameplayPrefabHandler.Instance.m_enemyPrefabs.Length; i++)
        {
            // Each placeholder is an elite with 5000 life, 100 attack and defence, and the
            // prefab's attack list. Its name is the index string, which is also its m_prefabName,
            // so it matches the PrefabTable key added below.
            DataTable.Add(i, new BattleUnitData(1, i.ToString(), 5000, 100, 100, 0.66f, new int[] { 1007, 1009 },
                GameplayPrefabHandler.Instance.m_enemyPrefabs[i].attackList));
        }

        for (int i = 0; i < GameplayPrefabHandler.Instance.m_enemyPrefabs.Length; i++)
        {
            PrefabTable.Add(i.ToString(), GameplayPrefabHandler.Instance.m_enemyPrefabs[i].model);
        }
    }


    public static void initializeWithWave(List<StageWaveEntry> data)
    {
        // The set removes duplicate ids, so a monster appearing several times in the wave is built
        // only once.
        HashSet<int> monsterIDs = new HashSet<int>();
        for (int i = 0; i < data.Count; i++)
        {
            // Every entry in the given list gets isSummon set to false.
            data[i].isSummon = false;

            if (!monsterIDs.Contains(data[i].id))
            {
                monsterIDs.Add(data[i].id);
            }

            DataTable = new Dictionary<int, BattleUnitData>();
            foreach (var monsterID in monsterIDs)
            {
                if (!DataTable.ContainsKey(monsterID))
                {
                    var monster = MonsterExcelManager.Instance.GetDataByID(monsterID);
                    DataTable.Add(monsterID, new BattleUnitData(monster));
                }
            }

            PrefabTable = new Dictionary<string, GameObject>();

            foreach (var data1 in DataTable)
            {
                if (!PrefabTable.ContainsKey(data1.Value.m_prefabName))
                {
                    GameObject obj = GameplayPrefabHandler.getCharacterPrefab(data1.Value.m_prefabName);
                    if (obj != null)
                    {
                        PrefabTable.Add(data1.Value.m_prefabName, obj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 通过 normalfightdata 这个将战斗数据初始化
    /// </summary>
    /// <param name="normalFightData"></param>
    public static void initializeWithData(NormalFightData normalFightData)
    {
        // waveData is rebuilt with one list per stage wave. Every entry gets isSummon set to
        // false, and its id joins the distinct set.
        waveData = new List<List<StageWaveEntry>>();
        HashSet<int> monsterIDs = new HashSet<int>();
        foreach (var waveExcelData in normalFightData.stageData.stageWaveList)
        {
            waveData.Add(waveExcelData.stageWaveData);
            foreach (var data in waveExcelData.stageWaveData)
            {
                data.isSummon = false;

                if (!monsterIDs.Contains(data.id))
                {
                    monsterIDs.Add(data.id);
                }
            }
        }

        // A raid boss adds one more wave at the end, and its monster ids join the same set.
        if(normalFightData.raidBoss!=null)
        {
            StageWaveExcelEntity waveExcelEntity = normalFightData.raidBoss.getBossWaveExcelData();
            waveData.Add(waveExcelEntity.stageWaveData);
            foreach (var data in waveExcelEntity.stageWaveData)
            {
                data.isSummon = false;

                if (!monsterIDs.Contains(data.id))
                {
                    monsterIDs.Add(data.id);
                }
            }
        }

        // One unit per distinct id. A lookup that returns null would throw inside the
        // BattleUnitData constructor.
        DataTable = new Dictionary<int, BattleUnitData>();
        foreach (var monsterID in monsterIDs)
        {
            if (!DataTable.ContainsKey(monsterID))
            {
                var monster = MonsterExcelManager.Instance.GetDataByID(monsterID);
                DataTable.Add(monsterID, new BattleUnitData(monster));
            }
        }

        // Units that share a prefab name load it once. For example, ids 101 and 102 with the same
        // prefab give one entry.
        PrefabTable = new Dictionary<string, GameObject>();

        foreach (var data1 in DataTable)
        {
            if (!PrefabTable.ContainsKey(data1.Value.m_prefabName))
            {
                GameObject obj = GameplayPrefabHandler.getCharacterPrefab(data1.Value.m_prefabName);
                if (obj != null)
                {
                    PrefabTable.Add(data1.Value.m_prefabName, obj);
                }
            }
        }
    }

    /// <summary>
    /// 通过 FarQuestFightData 这个类，将战斗数据初始化
    /// </summary>
    /// <param name="fightData"></param>
    public static void initializeWithData(FarQuestFightData fightData)
    {
        // Same steps as the NormalFightData overload, but the waves come from the far quest stage
        // and there is no boss wave.
        waveData = new List<List<StageWaveEntry>>();
        HashSet<int> monsterIDs = new HashSet<int>();
        foreach (FarQuestWaveExcelEntity waveExcelData in fightData.enemyData.stageExcelEntity.waveExcelEntityList)
        {
            waveData.Add(waveExcelData.stageWaveData);
            foreach (var data in waveExcelData.stageWaveData)
            {
                data.isSummon = false;

                if (!monsterIDs.Contains(data.id))
                {
                    monsterIDs.Add(data.id);
                }
            }
        }

        DataTable = new Dictionary<int, BattleUnitData>();
        foreach (var monsterID in monsterIDs)
        {
            if (!DataTable.ContainsKey(monsterID))
            {
                var monster = MonsterExcelManager.Instance.GetDataByID(monsterID);
                DataTable.Add(monsterID, new BattleUnitData(monster));
            }
        }

        PrefabTable = new Dictionary<string, GameObject>();

        foreach (var data1 in DataTable)
        {
            if (!PrefabTable.ContainsKey(data1.Value.m_prefabName))
            {
                GameObject obj = GameplayPrefabHandler.getCharacterPrefab(data1.Value.m_prefabName);
                if (obj != null)
                {
                    PrefabTable.Add(data1.Value.m_prefabName, obj);
                }
            }
        }
    }

    /// <summary>
    /// Builds hero units keyed by heroId, and a repeated heroId would make Add throw. Each hero
    /// constructor zeroes that hero's damage and heal totals. waveData is left as it was.
    /// </summary>
    public static void initializeWithData(Dictionary<HeroDBEntity, SingleHeroFightData> heroList)
    {
        DataTable = new Dictionary<int, BattleUnitData>();
        foreach (var data in heroList)
        {
            BattleUnitData unitData = new BattleUnitData(data.Key, data.Value);
            DataTable.Add(data.Key.heroId, unitData);
        }

        PrefabTable = new Dictionary<string, GameObject>();

        foreach (var data1 in DataTable)
        {
            if (!PrefabTable.ContainsKey(data1.Value.m_prefabName))
            {
                GameObject obj = GameplayPrefabHandler.getCharacterPrefab(data1.Value.m_prefabName);
                if (obj != null)
                {
                    PrefabTable.Add(data1.Value.m_prefabName, obj);
                }
            }
        }
    }
}
