/*
 * Prepares scene changes. Most public methods gather the asset bundle names the next scene needs
 * into a HashSet and add a randomly chosen loading-screen hero bundle through setSceneloading.
 * They then turn the names into a name-to-version/CRC dictionary with convertNamesToABToLoad,
 * store it and the target scene in DataPass, log the screen to Google Analytics and load the
 * SceneLoading scene; CoopDisconnect and TimeOutDisconnect are loaded directly instead. The
 * goToBattle overloads share getBaseBattleBundleNames for the common battle bundles and
 * collectHeroData/collectMonsterData for per-unit bundles, and differ in which teams, waves,
 * background and GameMode they pass. UI_PrefabLoader.changeSceneClear runs in every path except
 * goToTimeOutScene.
 */
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Utilities;
using UnityEngine;

/// <summary>
/// Static with no fields; the only state carried between calls lives in DataPass and in the
/// singletons these methods read.
/// </summary>
public static class ChangeSceneHelper
{


    /// <summary>
    /// Goes to the game hall with every UI bundle, the CSV data bundle and the player's chosen
    /// background and character decoration bundles, and flags the load as UI online.
    /// </summary>
    public static void gotoUIGameHall()
    {
        HashSet<string> allUIResourceBundleName = new HashSet<string>();

        // GetAllNames maps UI keys to bundle names, and several keys can share one bundle; the set
        // keeps a single copy of each name.
        foreach (string abName in UI_AsseteBundleName.GetAllNames().Values)
        {
            if (!allUIResourceBundleName.Contains(abName))
            {
                allUIResourceBundleName.Add(abName);
            }
        }

        allUIResourceBundleName.Add("CSVData");

        int decorationBackground = DataManager.Instance.GetPlayerData.playerDBEntity.decorationBackground;
        // A decoration id with no table row gives null and adds nothing; a found row adds
        // "Decoration_" plus its prefab name, so prefab "Forest" becomes "Decoration_Forest".
        DecorationExcelEntity background = DecorationExcelManager.Instance.GetDataByID(decorationBackground);

        if (background != null)
        {
            allUIResourceBundleName.Add("Decoration_" + background.prefabName);
        }

        int decorationCharacter = DataManager.Instance.GetPlayerData.playerDBEntity.decorationCharacter;
        DecorationExcelEntity character = DecorationExcelManager.Instance.GetDataByID(decorationCharacter);

        if (character != null)
        {
            allUIResourceBundleName.Add("Decoration_" + character.prefabName);
        }

        //---For UI Online---
        UI_PrefabLoader.Instance.changeSceneClear();
        // Adds the picked loading-screen hero's bundle to this same set and returns it, so the
        // reassignment keeps the same instance.
        allUIResourceBundleName = setSceneloading(allUIResourceBundleName);
        // Names with no entry in the patcher's version table are dropped at this step; see the
        // note inside convertNamesToABToLoad.
        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(allUIResourceBundleName);
        //---For UI Online---  

        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.GameHall.ToString());
        // The scene actually loaded is SceneLoading, and the real target, its bundle list and this
        // flag are handed over only through DataPass, so all of them are set before LoadLevel
        // runs.
        DataPass.SetParameter<bool>(SceneLoadingSystem.IsUIOnline, true);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    /// <summary>
    /// Same flow as the hall but with no UI or decoration bundles, so the only candidate bundle is
    /// the loading-screen hero's.
    /// </summary>
    public static void gotoTutorial()
    {
        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> abNames = new HashSet<string>();
        abNames = setSceneloading(abNames);
        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.TutorialStartingScene.ToString());
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    public static void gotoStartingScene()
    {
        // Drops any Photon connection before returning to the start scene; when not connected, the
        // Disconnect call is skipped.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> abNames = new HashSet<string>();
        abNames = setSceneloading(abNames);
        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.StartingSceneNew.ToString());
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    public static void gotoCoopDisconnectScene(SceneName nextScene)
    {
        // timeScale persists across scene loads in Unity, so it is reset to 1 here in case the
        // scene being left had changed it.
        Time.timeScale = 1;

        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> abNames = new HashSet<string>();
        abNames = setSceneloading(abNames);
        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        // Unlike the other methods, the target is stored as a SceneName value rather than a
        // string, and the CoopDisconnect scene is loaded directly instead of SceneLoading.
        DataPass.SetParameter<SceneName>(SceneLoadingSystem.SceneToLoad, nextScene);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.CoopDisconnect.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.CoopDisconnect.ToString());
    }

    public static void gotoFakeMode(string nextScene)
    {
        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> abNames = new HashSet<string>();
        abNames = setSceneloading(abNames);
        // The bundle dictionary is built by hand with only "CSVData.unity3d" and a default
        // UnityAssetBundleInformation, bypassing convertNamesToABToLoad; setSceneloading above
        // still runs and stores the chosen loading hero in DataPass.
        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = new Dictionary<string, UnityAssetBundleInformation>();
        assetBundleDic.Add("CSVData.unity3d",new UnityAssetBundleInformation());

        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, nextScene);
        DataPass.SetParameter<bool>(SceneLoadingSystem.IsUIOnline, true);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    
    //bundle names
    private static HashSet<string> getBaseBattleBundleNames()
    {
        // Every goToBattle overload starts here, so the prefab loader is cleared before battle
        // bundles are gathered; the fixed names are bundles needed whatever the teams or stage.
        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> abNames = new HashSet<string>();
        abNames.Add("CSVData");
        abNames.Add("UI_AB_PlayerIcon");
        abNames.Add("UI_AB_OtherPicture");
        abNames.Add("UI_AB_HeroSkill");
        abNames.Add("UI_AB_HeroIcon");
        abNames.Add("UI_AB_Stamp");
        abNames.Add("CutInEffect");
        abNames.Add("Ingame_Shadow");
        abNames.Add("Ingame_Sound");
        abNames.Add("Character_Icon");
        abNames.Add("OSkill_Common");
        abNames.Add("OSkill_HeadEffect");
        
        abNames = setSceneloading(abNames);

        return abNames;
    }

    /// <summary>
    /// Adds one hero's model, attack-effect and skill bundle names to the shared set; HashSet.Add
    /// already ignores duplicates, so the Contains checks only skip redundant adds.
    /// </summary>
    private static void collectHeroData(HeroDBEntity hero, ref HashSet<string> abNames)
    {
        // The model and its "P_" variant are added together, so prefab "Knight" adds "Knight" and
        // "P_Knight"; if the plain name is already in the set for any reason, the "P_" name is not
        // added either.
        if (!abNames.Contains(hero.heroExcelEntity.heroPrefab))
        {
            abNames.Add(hero.heroExcelEntity.heroPrefab);
            abNames.Add("P_" + hero.heroExcelEntity.heroPrefab);
        }

        foreach (string attackPrefab in hero.heroExcelEntity.attackPrefabs)
        {
            if (!abNames.Contains(attackPrefab))
            {
                abNames.Add(attackPrefab);
            }
        }

        // Skills come from getAllSkills with the current player data, and each contributes its
        // skillFunctionName as a bundle name.
        foreach (HeroSkillDBEntity skill in hero.getAllSkills(DataManager.Instance.GetPlayerData))
        {
            if (!abNames.Contains(skill.excelData.skillFunctionName))
            {
                abNames.Add(skill.excelData.skillFunctionName);
            }
        }
    }

    /// <summary>
    /// Adds one monster's prefab and the prefab of every entry in its attack list; the monster must
    /// be non-null, since its fields are read directly.
    /// </summary>
    private static void collectMonsterData(MonsterExcelEntity monster, ref HashSet<string> abNames)
    {
        if (!abNames.Contains(monster.prefab))
        {
            abNames.Add(monster.prefab);
        }
        //monster attack
        foreach (MonsterAttack monsterAttack in monster.monsterAttackList)
        {
            if (!abNames.Contains(monsterAttack.prefabName))
            {
                abNames.Add(monsterAttack.prefabName);
            }
        }
    }

    /// <summary>
    /// Builds the download/load dictionary from bundle names, pairing each known bundle with its
    /// version and CRC from the patcher's newBundleVersion table.
    /// </summary>
    private static Dictionary<string, UnityAssetBundleInformation> convertNamesToABToLoad(HashSet<string> abNames)
    {
        Dictionary<string, UnityAssetBundleInformation> abList = new Dictionary<string, UnityAssetBundleInformation>();

        TotalAssetBundleVersion newAssetBundleVersion = DorvimexAssetBundlePatcher.Instance.newBundleVersion;

        foreach (string abName in abNames)
        {
            UnityAssetBundleInformation bundleInfo = new UnityAssetBundleInformation();

            bundleInfo.Version = 0;
            bundleInfo.CRC = 0;
            //CSVData is not on the list
            if (newAssetBundleVersion.bundleVersions.ContainsKey(abName + ".unity3d"))
            {
                SingleBundleVersion sub = newAssetBundleVersion.bundleVersions[abName + ".unity3d"];

                bundleInfo.Version = sub.version;
                bundleInfo.CRC = sub.crcCode;

                // The result is keyed by the table's bundleName, not the set name; Dictionary.Add
                // throws ArgumentException if two set names resolve to entries with the same
                // bundleName.
                abList.Add(sub.bundleName, bundleInfo);
            }
        }

        return abList;
    }

    //go to normal fight
    public static void goToBattle(NormalFightData normalFightData, string comeFromScene)
    {
        // Normal and guild dungeon fights: player team heroes, the stage background, every monster
        // in each stage wave and, when present, the raid boss wave.
        HashSet<string> abNames = getBaseBattleBundleNames();

        #region add data
        foreach (HeroDBEntity hero in normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true))
        {
            collectHeroData(hero, ref abNames);
        }

        //backgroun for display
        abNames.Add("bg" + (normalFightData.stageData.backgroundId / 100).ToString("000"));

        // The background added just above is "bg" plus backgroundId integer-divided by 100,
        // zero-padded to three digits: id 1203 gives 12 and "bg012". Every monster entry in each
        // wave is looked up by id.
        foreach (StageWaveExcelEntity stageWave in normalFightData.stageData.stageWaveList)
        {
            foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData)
            {
                MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                collectMonsterData(monster, ref abNames);
            }
        }

        // Raid boss monsters live in a separate wave returned by getBossWaveExcelData and are not
        // part of stageWaveList, so they are collected here.
        if (normalFightData.raidBoss != null)
        {
            StageWaveExcelEntity bossStageWaveEntry = normalFightData.raidBoss.getBossWaveExcelData();
            foreach (StageWaveEntry stageWaveEntry in bossStageWaveEntry.stageWaveData)
            {
                MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                collectMonsterData(monster, ref abNames);
            }
        }
        #endregion

        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData);
        DataPass.SetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());

        // The episode id string alone decides the mode: exactly "GuildDungeon" selects
        // GuildDungeon, and any other value selects NormalFight.
        if (normalFightData.episodeId == "GuildDungeon")
        {
            DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.GuildDungeon);

        }
        else
        {
            DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.NormalFight);
        }    
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    
    //go to fight battle

    public static void goToBattle(ArenaFightData fightData, string comeFromScene)
    {
        // Arena fights collect heroes from both sides and use a fixed background instead of stage
        // data, with no monsters.
        HashSet<string> abNames = getBaseBattleBundleNames();

        #region add data
        foreach (HeroDBEntity hero in fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true))
        {
            collectHeroData(hero, ref abNames);
        }

        // The enemy's defending heroes are the keys of arenaDefendTeam; only the keys are read
        // here.
        foreach (HeroDBEntity hero in fightData.enemyData.arenaDefendTeam.Keys)
        {
            collectHeroData(hero, ref abNames);
        }

        //backgroun for display
        if (!abNames.Contains("bg008"))
        {
            // Arena battles use the fixed bg008 background bundle; HashSet.Add would ignore a
            // duplicate even without the check.
            abNames.Add("bg008");
        }

        #endregion

        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, fightData);
        DataPass.SetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.PVP);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    //go to far quest battle

    public static void goToBattle(FarQuestFightData fightData, string comeFromScene)
    {
        // Far quest fights use the player team plus the monsters of every far quest wave, with the
        // fixed bg007 background.
        HashSet<string> abNames = getBaseBattleBundleNames();

        #region add data
        foreach (HeroDBEntity hero in fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true))
        {
            collectHeroData(hero, ref abNames);
        }
        
        foreach (FarQuestWaveExcelEntity waveEntity in fightData.enemyData.stageExcelEntity.waveExcelEntityList)
        {
            foreach (StageWaveEntry monster in waveEntity.stageWaveData)
            {
                // Each wave entry's id is resolved to a monster row before its prefab and attack
                // bundles are added.
                collectMonsterData(MonsterExcelManager.Instance.GetDataByID(monster.id), ref abNames);
            }    
        }

        if (!abNames.Contains("bg007"))
        {
            abNames.Add("bg007");
        }

        #endregion

        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, fightData);
        DataPass.SetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.FarQuest);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    //go to pvp battle
    public static void goToBattle(SummitPVPFightData fightData, string comeFromScene)
    {
        HashSet<string> abNames = getBaseBattleBundleNames();

        #region add data
        // Both sides hold several hero lists, so every hero of every list on each side is
        // collected.
        foreach (ListOfHeroDBEntity hardbEntityList in fightData.playerHeroes)
        {
            foreach (HeroDBEntity hardbEntity in hardbEntityList.heroes)
            {
                collectHeroData(hardbEntity, ref abNames);
            }
        }

        foreach (ListOfHeroDBEntity hardbEntityList in fightData.enemyHeroes)
        {
            foreach (HeroDBEntity hardbEntity in hardbEntityList.heroes)
            {
                collectHeroData(hardbEntity, ref abNames);
            }
        }

        //backgroun for display
        if (!abNames.Contains("bg008"))
        {
            // Summit fights share the arena's fixed bg008 background.
            abNames.Add("bg008");
        }

        #endregion

        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, fightData);
        DataPass.SetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.SummitPVP);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    //go to coop - load ab, load parameter, 
    public static void goToBattle(CoopFightData coopFightData, string comeFromScene)
    {
        // Coop fights take heroes straight from heroList rather than through a team's getHeroList,
        // then add the stage background and wave monsters as in a normal fight, with no raid boss
        // handling.
        HashSet<string> abNames = getBaseBattleBundleNames();

        foreach (HeroDBEntity hero in coopFightData.heroList)
        {
            collectHeroData(hero, ref abNames);
        }

        //backgroun for display
        abNames.Add("bg" + (coopFightData.stageData.backgroundId / 100).ToString("000"));

        foreach (StageWaveExcelEntity stageWave in coopFightData.stageData.stageWaveList)
        {
            foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData)
            {
                MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                collectMonsterData(monster, ref abNames);
            }
        }

        Dictionary<string, UnityAssetBundleInformation> assetBundleDic = convertNamesToABToLoad(abNames);

        DataPass.SetParameter<CoopFightData>(SceneLoadingSystem.COOP_FIGHT_DATA, coopFightData);
        DataPass.SetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(SceneLoadingSystem.AssetsToLoad, assetBundleDic);
        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.CoopFight);
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    /// <summary>
    /// Loads the timeout scene directly, with no prefab clearing, bundle list, DataPass values or
    /// analytics call.
    /// </summary>
    public static void goToTimeOutScene()
    {
        Application.LoadLevel(SceneName.TimeOutDisconnect.ToString());
    }

    //for scene loading display
    private static HashSet<string> setSceneloading(HashSet<string> set)
    {
        // Picks one hero from the loading-screen candidates, stores it in DataPass under
        // "SceneLoadingNext" and adds its loading bundle name to the given set, which is mutated
        // and returned; with an empty list nothing is stored and the set comes back unchanged.
        List<HeroExcelEntity> list = HeroExcelManager.Instance.getSceneLoadingHero();
        int i = 0;
        if (list.Count > 0)
        {
            System.Random r = new System.Random();
            // Next's upper bound is exclusive, so with 4 candidates the index is 0 to 3 and
            // list[i] is always in range.
            i = r.Next(0, list.Count);
            DataPass.SetParameter<HeroExcelEntity>("SceneLoadingNext", list[i]);
            set.Add(list[i].sceneLoadingBundleName);
        }

        return set;
    }

}
