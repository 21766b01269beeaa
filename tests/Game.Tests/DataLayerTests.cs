/*
 * Exercises the data layer through the game's own singletons: CSV rows become binary via
 * CSVConverter and are loaded into DataWithIDManager instances, DataBase's cell translators parse
 * single cells, GameDefinitions is filled from the param table, localization is built per language
 * and looked up, skill formulas are evaluated, and weighted random picks are drawn. TableSetup is
 * the shared path: CsvFolder points CSVManager.Instance.FolderPrefix at a new folder, and
 * LoadTable converts, streams and initializes a manager before deleting that folder. Because
 * FolderPrefix and the managers are process-wide, every test in the collection runs one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries.ExpressionCalculator;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Xunit;

namespace Game.Tests
{
    /// <summary>These tests share the game's singletons (table managers, Host, the client): run alone.</summary>
    [CollectionDefinition("GameSingletons", DisableParallelization = true)]
    public class GameSingletonsCollection { }

    /// <summary>Shared table setup of the tests.</summary>
    public static class TableSetup
    {
        /// <summary>A fresh folder holding that file; CSVManager reads from it.</summary>
        public static string CsvFolder(string fileName, params string[] lines)
        {
            // A GUID-named folder per call keeps one test's tables from mixing with another's;
            // FolderPrefix is global, so each call replaces the previous folder.
            string folder = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, fileName), lines);
            CSVManager.Instance.FolderPrefix = folder;
            return folder;
        }

        /// <summary>
        /// The table's CSV (header, description line, rows) turned into its binary by CSVConverter and
        /// handed to the manager as the loader does: DataStream, then Initialize(true).
        /// </summary>
        public static void LoadTable<TEntity, TKey>(DataWithIDManager<TEntity, TKey> manager, params string[] lines)
            where TEntity : DataWithID<TKey>
        {
            string name = typeof(TEntity).Name;
            string folder = CsvFolder(name + ".csv", lines);
            string bytes = Path.Combine(folder, name + ".bytes");
            // CSVToBinary gets only the CSV's file name, so it depends on FolderPrefix having just
            // been set by CsvFolder above.
            CSVConverter.CSVToBinary(typeof(TEntity), name + ".csv", bytes);
            // The bytes are read fully into memory first, so the folder can be deleted below while
            // the manager still has its stream.
            manager.DataStream = new MemoryStream(File.ReadAllBytes(bytes));
            manager.Initialize(true);
            Directory.Delete(folder, true);
        }

        /// <summary>The param table with these "paramId,paramValue" rows.</summary>
        public static void SetParams(params string[] rows)
        {
            // The header and description lines are prepended, so callers pass only rows such as
            // "HEROES_PER_TEAM,5".
            LoadTable(DataWithIDManager<ParamExcelEntity, string>.Instance,
                new[] { "paramId,paramValue", "field,value" }.Concat(rows).ToArray());
        }
    }

    [Collection("GameSingletons")]
    public class DataLayerTests
    {
        [Fact]
        public void ItemTable_LoadsFromCsvThroughConverterAndManager()
        {
            // Cells follow the translators' formats: itemAttributes holds "type:base:increase"
            // groups joined by ';', combineMaterials holds "id:count" pairs, booleans are T or F,
            // and the gold row leaves several cells empty.
            TableSetup.LoadTable(DataWithIDManager<ItemExcelEntity, int>.Instance,
                "id,itemPic,itemType,itemBackRank,itemRank,showMaterial,itemAttributes,sellGoldPrice,enchantPoint,requireLevel,combineMaterials,combineGoldPrice,isFarquestBroadcast",
                "item id,picture,type,back rank,rank,material,attributes,gold,enchant,level,materials,gold,broadcast",
                "1,Item_Gold,Currency,1,1,,,0,0,1,,0,F",
                "501,Item_Sword,Equipment,2,3,Bling,PhysicalAttack:10:2;Life:50:5,120,4,7,1:500;502:2,300,T");

            DataWithIDManager<ItemExcelEntity, int> items = DataWithIDManager<ItemExcelEntity, int>.Instance;
            // GetList keeps the rows in their CSV order, 1 then 501.
            Assert.Equal(new[] { 1, 501 }, items.GetList.Select(i => i.id));
            ItemExcelEntity sword = items.GetDataByID(501);
            Assert.Equal("Item_Sword", sword.itemPic);
            Assert.Equal(ItemType.Equipment, sword.itemType);
            Assert.Equal(ItemShowMaterialType.Bling, sword.showMaterial);
            Assert.Equal(120, sword.sellGoldPrice);
            Assert.True(sword.isFarquestBroadcast);
            // "1:500;502:2" becomes the pairs 1→500 and 502→2.
            Assert.Equal(new Dictionary<int, int> { { 1, 500 }, { 502, 2 } }, sword.combineMaterials);
            Assert.Equal(new[] { "PhysicalAttack:10:2", "Life:50:5" },
                sword.itemAttributesList.Select(a => a.attributeType + ":" + a.baseValue + ":" + a.increaseValue));
            ItemExcelEntity gold = items.GetDataByID(1);
            // The gold row's empty showMaterial cell reads as None, matching the empty-enum case
            // below.
            Assert.Equal(ItemShowMaterialType.None, gold.showMaterial);
            Assert.False(gold.isFarquestBroadcast);
            // An id with no row gives null rather than an exception.
            Assert.Null(items.GetDataByID(999));
        }

        [Fact]
        public void HeroTable_KeepsOnlyOpenHeroesAndTheFirstRowOfARepeatedId()
        {
            HeroExcelManager heroes = HeroExcelManager.Instance;
            // Hero 2 is closed (F), and the second id 1 row repeats an id that is already loaded.
            TableSetup.LoadTable(heroes,
                "id,startingStar,heroProperties,isOpen",
                "hero id,star,properties,open",
                "1,1,P1:P2,T",
                "2,2,,F",
                "1,5,,T",
                "3,3,,T");

            Assert.Equal(new[] { 1, 3 }, heroes.GetList.Select(h => h.id));
            // The star comes from the first id 1 row (1), not from the repeated one (5).
            Assert.Equal(1, heroes.GetDataByID(1).startingStar);
            Assert.Equal(new[] { "P1", "P2" }, heroes.GetDataByID(1).heroProperties);
            Assert.Null(heroes.GetDataByID(2));
        }

        [Fact]
        public void ListTranslators_SplitValuesOnColonsAndGroupsOnSemicolons()
        {
            DataBase row = new DataBase();
            // Spaces and CR/LF around values are trimmed: " 3:\r\n4 " gives 3 and 4.
            Assert.Equal(new List<int> { 3, 4 }, row.StringToIntList(" 3:\r\n4 "));
            Assert.Empty((List<int>)row.StringToIntList(""));
            // The empty group between ";;" is dropped, leaving two groups.
            List<StringList> groups = (List<StringList>)row.StringToListOfStringList("a:b;;c");
            Assert.Equal(new[] { "a,b", "c" }, groups.Select(g => string.Join(",", g.List)));
            // "1:9" overwrites the earlier "1:5", and "7" has no value and is skipped, so the
            // result is {1→9, 2→3}.
            Assert.Equal(new Dictionary<int, int> { { 1, 9 }, { 2, 3 } }, row.StringToIntIntDictionary("1:5;2:3;1:9;7"));
        }

        [Fact]
        public void ScalarTranslators_ReadRangesBoolsEnumsAndEmptyCells()
        {
            DataBase row = new DataBase();
            IntRange range = (IntRange)row.StringToIntRange("100:200");
            Assert.Equal((100, 200), (range.Start, range.End));
            // A single value gives a range whose start and end are both 7.
            IntRange single = (IntRange)row.StringToIntRange("7");
            Assert.Equal((7, 7), (single.Start, single.End));
            FloatRange ratio = (FloatRange)row.StringToFloatRange("0.9:1.1");
            Assert.Equal((0.9f, 1.1f), (ratio.Start, ratio.End));
            // "true" and "t" both read as true, and the capital "F" reads as false.
            Assert.Equal(new object[] { true, true, false }, new[] { row.StringToTFBool("true"), row.StringToTFBool("t"), row.StringToTFBool("F") });
            // The enum name matches without regard to case.
            Assert.Equal(ItemType.Equipment, row.StringToEnumObject("equipment", typeof(ItemType)));
            Assert.Equal(ItemType.None, row.StringToEnumObject("", typeof(ItemType)));
            // An empty cell gives -1 here instead of 0.
            Assert.Equal(-1, row.StringToIntNullReturnNegative(""));
        }

        [Fact]
        public void GameDefinitions_AreFilledFromTheParamTableAndRebuiltWhenItReloads()
        {
            // Multi-value params are colon-separated: "50:100:200" becomes an int list, "1:1.5" a
            // float list, "0.9:1.1" a FloatRange, and "7:2" item 7 with quantity 2.
            TableSetup.SetParams("CONNECTION_TYPE,UDP", "HEROES_PER_TEAM,5", "BUY_ENERGY_PRICE,50:100:200",
                "INGAME_GEM_RATIO,1:1.5", "INGAME_FLOATING_RATIO,0.9:1.1", "SELECT_FRIEND_TOKEN,7:2");
            GameDefinitions definitions = GameDefinitions.Instance;
            Assert.Equal("UDP", definitions.CONNECTION_TYPE);
            Assert.Equal(5, definitions.HEROES_PER_TEAM);
            Assert.Equal(new List<int> { 50, 100, 200 }, definitions.BUY_ENERGY_PRICE);
            Assert.Equal(new List<float> { 1f, 1.5f }, definitions.INGAME_GEM_RATIO);
            Assert.Equal((0.9f, 1.1f), (definitions.INGAME_FLOATING_RATIO.Start, definitions.INGAME_FLOATING_RATIO.End));
            Assert.Equal((7, 2), (definitions.SELECT_FRIEND_TOKEN.itemId, definitions.SELECT_FRIEND_TOKEN.quantity));
            // A param missing from the table keeps its default of 0.
            Assert.Equal(0, definitions.PLAYER_MAX_LEVEL);

            // Reloading with only one row rebuilds the definitions, so CONNECTION_TYPE, which is
            // absent now, goes back to null.
            TableSetup.SetParams("HEROES_PER_TEAM,4");
            Assert.Equal(4, GameDefinitions.Instance.HEROES_PER_TEAM);
            Assert.Null(GameDefinitions.Instance.CONNECTION_TYPE);
        }

        [Fact]
        public void Localization_IsBuiltPerLanguageAndLookedUpWithTheDeviceLanguagePrefix()
        {
            // The columns after Category and ID are language codes; the last row has an empty
            // Category.
            string folder = TableSetup.CsvFolder("localization.csv",
                "Category,ID,zh-TW,en",
                "category,key,Chinese,English",
                "ContentText,Starting_ErrorTitle,錯誤,Error",
                ",Orphan,x,y");
            LocalizationConverter.Clear();
            LocalizationConverter.CSVFiles = new List<string> { "localization.csv" };
            // "{0}" in the path is filled with each language code, giving one binary per language.
            LocalizationConverter.CSVToBinary(Path.Combine(folder, "localization_{0}.bytes"), null);
            Assert.True(File.Exists(Path.Combine(folder, "localization_zh-TW.bytes")));

            // As the patcher sets the language up.
            LocalizationConverter.Clear();
            // Only the English binary is absorbed, as the patcher would do for the device
            // language.
            LocalizationConverter.abosrbOneLang("en", new MemoryStream(File.ReadAllBytes(Path.Combine(folder, "localization_en.bytes"))));
            // The device name "en-US" is cut to its "en" prefix by Initialize, which is asserted
            // below.
            Localizer.LanguageName = "en-US";
            Localizer.Clear();
            Localizer.Initialize();
            Directory.Delete(folder, true);

            Assert.Equal("en", Localizer.LanguageName);
            Assert.Equal("Error", Localizer.GetLocalization("ContentText", "Starting_ErrorTitle"));
            // The row with the empty Category is not found under ContentText, and the lookup gives
            // an empty string rather than null.
            Assert.Equal(string.Empty, Localizer.GetLocalization("ContentText", "Orphan"));
        }

        // Skill formulas: infix text parsed to postfix, then run by the skill calculator's operators.
        [Theory]
        [InlineData("(2*(3+4)-1)", 0, "13")]
        [InlineData("(-2*3)", 0, "-6")]
        [InlineData("(1/0)", -1001, null)]
        [InlineData("(Foo[1])", -2, null)]
        public void ExpressionCalculator_EvaluatesAParsedFormula(string formula, int expectedCode, string expectedValue)
        {
            // Parse turns the infix text into a postfix token list. ExecuteOperation runs it with
            // a null target and returns 0 with one token left on the stack, for example 2*(3+4)-1
            // = 13. It returns -1001 on division by zero and -2 for the unknown Foo[1].
            ExpressionParser.Parse(formula, out List<ExpressionParser.TokenDefinition> postfix);
            int code = SkillTargetCalculator.Service.ExecuteOperation(null, postfix, out Stack<ExpressionParser.TokenDefinition> result);
            Assert.Equal(expectedCode, code);
            if (expectedValue != null)
                Assert.Equal(new[] { expectedValue }, result.Select(t => t.m_value));
        }

        [Fact]
        public void RandomListGenerator_WeighsByRunningTotalsAndSkipsNonPositiveChances()
        {
            // The weights are a:3, b:0 and c:5.
            RandomListGenerator<string> generator = new RandomListGenerator<string>(new List<DorvimexTuple<string, int>>
            {
                new DorvimexTuple<string, int>("a", 3), new DorvimexTuple<string, int>("b", 0), new DorvimexTuple<string, int>("c", 5),
            });
            // maxChance sums the positive chances: 3 + 5 = 8.
            Assert.Equal(8, generator.maxChance);
            // Each kept item stores its running total, so a covers up to 3 and c up to 8, while b
            // with 0 is left out.
            Assert.Equal(new[] { "a:3", "c:8" }, generator.afterTuneChanceList.Select(t => t.item1 + ":" + t.item2));
            // Over 200 draws, b is never returned.
            Assert.DoesNotContain("b", Enumerable.Range(0, 200).Select(i => generator.getRandomOne()));

            RandomListGenerator<string> none = new RandomListGenerator<string>(new List<DorvimexTuple<string, int>> { new DorvimexTuple<string, int>("x", 0) });
            // When no chance is positive there is nothing to draw, and the result is null.
            Assert.Null(none.getRandomOne());
        }
    }
}
