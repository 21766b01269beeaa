/*
 * Holds the battle unit list for the current team in one static field, which one of three
 * initialisers rebuilds. initialize fills it with a fixed roster of seven heroes. The two
 * initializeWithData overloads instead build units from the player's stored hero records. Callers
 * read the shared List after whichever initialiser ran last.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

public class HeroDataList
{
    /// <summary>
    /// Shared static state. initialize and Clear empty this list in place, while both
    /// initializeWithData overloads assign a new list. A reference kept from before therefore sees
    /// the change in the first case but not in the second.
    /// </summary>
    public static List<BattleUnitData> List = new List<BattleUnitData>();

    public static void Clear()
    {
        List.Clear();
    }
    
    public static void initialize()
    {
        // Reuses the existing list when there is one, so references already handed out see the new
        // roster. Only a null list is replaced.
        if (List != null)
        {
            List.Clear();
        }
        else
        {
            List = new List<BattleUnitData>();
        }

        // Every fixed entry shares the values 5000, 100, 100 and 0.66. Entries differ in id, name,
        // two skill ids, two skill names, spoken lines, row position, model key and element. The
        // skill ids are the hero id times 100 plus 1 and plus 2, so id 2 gives 201 and 202, and id
        // 12 gives 1201 and 1202.
        List.Add(new BattleUnitData(2, "ChiYou", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{201, 202},
                                    new string[]{"DustyStorm", "ChiYouAnger"},
                                    new string[]{"假挖ㄟ拳頭啦！", "哼哼，有種就正面上我啊~", "本王在此，誰敢放肆！"},
                                    IngamePosition.Front,
                                    new string[] { "H002" },
                                    ElementType.Nature));

        List.Add(new BattleUnitData(8, "Kagutsuchi", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{801, 802},
                                    new string[]{"SparkleBlast", "InfernoFlame"},
                                    new string[]{"咻~~動！咻~~動！", "天氣真好，太陽好大~大家粗乃玩呀~"},
                                    IngamePosition.Front,
                                    new string[] { "H008" },
                                    ElementType.Fire));

        List.Add(new BattleUnitData(3, "Amaterasu", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{301, 302},
                                    new string[]{"KuSaNaGiNoTsuRuGi", "YatanoKagami"},
                                    new string[]{"咻~~動！咻~~動！", "天氣真好，太陽好大~大家粗乃玩呀~"},
                                    IngamePosition.Middle,
                                    new string[] { "H003" },
                                    ElementType.Light));

        List.Add(new BattleUnitData(12, "Houyi", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{1201, 1202},
                                    new string[]{"StormArrow", "SolarEclipseArrow"},
                                    new string[]{"咻~~動！咻~~動！", "天氣真好，太陽好大~大家粗乃玩呀~"},
                                    IngamePosition.Middle,
                                    new string[] { "H012" },
                                    ElementType.Nature));

        List.Add(new BattleUnitData(7, "Seimei", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{701, 702},
                                    new string[]{"ShikiGami", "SealOfDemon"},
                                    new string[]{"咻~~動！咻~~動！", "天氣真好，太陽好大~大家粗乃玩呀~"},
                                    IngamePosition.Rear,
                                    new string[] { "H007" },
                                    ElementType.Water));

        List.Add(new BattleUnitData(1, "NineTail", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{101, 102},
                                    new string[]{"FoxyFlame", "LovelyHeart"},
                                    new string[]{"Fire in the Hole!!", "敗倒在本后的裙下吧！", "都是一群雜魚，就沒個俊俏的嗎？"},
                                    IngamePosition.Rear,
                                    new string[] { "H001" },
                                    ElementType.Fire));

        List.Add(new BattleUnitData(17, "YingLong", 5000,
                                    100f, 100f, 0.66f,
                                    new int[]{1701, 1702},
                                    new string[]{"RainOfPray", "TorrentialWater"},
                                    new string[]{"咻~~動！咻~~動！", "天氣真好，太陽好大~大家粗乃玩呀~"},
                                    IngamePosition.Rear,
                                    new string[] { "H017" },
                                    ElementType.Water));
    }

    public static void initializeWithData(HeroTeamDBEntity heroTeam, bool fillLifeAndMana = false)
    {
        // A new list object replaces the old one, so code still holding the previous reference
        // keeps the old units.
        List = new List<BattleUnitData>();
        foreach (var heroWithData in heroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData))
        {
            // Each entry pairs a hero record (item1) with its fight data (item2). For non-friend
            // heroes, the hero's own farQuestFightData is used. For friend heroes, item2 is passed
            // straight through.
            if (!heroWithData.item2.isFriendCharater)
                List.Add(new BattleUnitData(heroWithData.item1, heroWithData.item1.farQuestFightData, fillLifeAndMana));
            else
                List.Add(new BattleUnitData(heroWithData.item1, heroWithData.item2, fillLifeAndMana));
        }
    }

    public static void initializeWithData(List<HeroDBEntity> heroTeam, bool fillLifeAndMana = false, bool sort = true)
    {
        List = new List<BattleUnitData>();
        // Every hero starts from new fight data built from its id and the values 100 and 0, so
        // these units carry no saved fight state.
        foreach (var hero in heroTeam)
            List.Add(new BattleUnitData(hero, new SingleHeroFightData(hero.heroId, 100f, 0f), fillLifeAndMana));
    }
}
