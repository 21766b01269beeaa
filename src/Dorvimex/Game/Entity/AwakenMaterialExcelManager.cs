/*
 * Defines awaken material rows, which the CSV and protobuf attributes fill, and turns one row into
 * lists of items a hero must spend. The manager finds a row by material index plus rank. It reads
 * up to four level-up slots or two rank-up slots and makes an ItemDBEntity for each slot that is
 * filled. A slot holding "SelfSoulGem" becomes the hero's own soul gem item, which it looks up in
 * HeroExcelManager. Every quantity column holds a formula id, and AwakenQuantityExcelManager works
 * that formula out.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /**
     * sync with server
     */
    [ProtoContract]
    public class AwakenMaterialExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// The material index that rows of different ranks share; HeroAwakenExcelManager passes
        /// HeroAwakenExcelEntity.material in as this value.
        /// </summary>
        [CSVData("id")]
        [ProtoMember(10)]
        public string id;

        [ProtoMember(20)]
        [CSVData("rank", Translator = "StringToInt")]
        public int rank;
        [CSVData("levelUpmaterial1")]
        [ProtoMember(30)]
        public string levelUpmaterial1;

        /// <summary>
        /// Like every Quntity/Quantitiy field here, this holds the id of an
        /// AwakenQuantityExcelEntity formula row, not a count.
        /// </summary>
        [CSVData("levelUpmaterial1Quantity")]
        [ProtoMember(40)]
        public string levelUpmaterial1Quntity;

        [CSVData("levelUpmaterial2")]
        [ProtoMember(50)]
        public string levelUpmaterial2;

        [CSVData("levelUpmaterial2Quantity")]
        [ProtoMember(60)]
        public string levelUpmaterial2Quntity;

        [CSVData("levelUpmaterial3")]
        [ProtoMember(70)]
        public string levelUpmaterial3;

        [ProtoMember(80)]
        [CSVData("levelUpmaterial3Quantity")]
        public string levelUpmaterial3Quntity;

        [ProtoMember(90)]
        [CSVData("levelUpmaterial4")]
        public string levelUpmaterial4;

        [CSVData("levelUpmaterial4Quantity")]
        [ProtoMember(100)]
        public string levelUpmaterial4Quntity;

        [CSVData("rankMaterial1")]
        [ProtoMember(110)]
        public string rankMaterial1;

        [CSVData("rankMaterial1Quantity")]
        [ProtoMember(120)]
        public string rankMaterial1Quantitiy;

        [ProtoMember(130)]
        [CSVData("rankMaterial2")]
        public string rankMaterial2;

        [ProtoMember(140)]
        [CSVData("rankMaterial2Quantity")]
        public string rankMaterial2Quantitiy;



        /// <summary>
        /// The key joins id and rank with an underscore, e.g. id "M1" and rank 3 give "M1_3"; both
        /// lookup methods below build the same string, so the two formats must stay in step.
        /// </summary>
        public override string ID
        {
            get
            {
                return (id + "_" + ((int)rank).ToString());
            }
        }
    }

    public class AwakenMaterialExcelManager : DataWithIDManager<AwakenMaterialExcelEntity, string>
    {
        public static AwakenMaterialExcelManager Instance = new AwakenMaterialExcelManager();
        
        /// <summary>
        /// Each of the four slots is checked on its own, so an empty slot 1 does not stop slot 2
        /// from being added; level is the value fed to each slot's quantity formula, and rank only
        /// picks the row.
        /// </summary>
        public List<ItemDBEntity> getAllLevelUpMaterial(string id, int rank, int level, int heroId)
        {
            AwakenMaterialExcelEntity material = GetDataByID(id + "_" + rank.ToString());
            List<ItemDBEntity> items = new List<ItemDBEntity>();
            int soulGemId = HeroExcelManager.Instance.GetDataByID(heroId).soulGemItemId;

            // The "SelfSoulGem" test must run before the int.Parse branch, because that literal is
            // not a number and would make int.Parse throw.
            if (material.levelUpmaterial1 == "SelfSoulGem")
            {
                // getItemAmount returns a float and the cast truncates it toward zero, so 12.9
                // becomes a quantity of 12.
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial1Quntity, level), 0));

            }
            else if (material.levelUpmaterial1 != null && material.levelUpmaterial1 != string.Empty)
            {
                // Any other value that is not null or empty is taken as a numeric item id.
                items.Add(new ItemDBEntity(int.Parse(material.levelUpmaterial1), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial1Quntity, level), 0));


            }



            if (material.levelUpmaterial2 == "SelfSoulGem")
            {
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial2Quntity, level), 0));

            }
            else if (material.levelUpmaterial2 != null && material.levelUpmaterial2 != string.Empty)
            {
                items.Add(new ItemDBEntity(int.Parse(material.levelUpmaterial2), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial2Quntity, level), 0));


            }
            if (material.levelUpmaterial3 == "SelfSoulGem")
            {
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial3Quntity, level), 0));

            }
            else if (material.levelUpmaterial3 != null && material.levelUpmaterial3 != string.Empty)
            {
                items.Add(new ItemDBEntity(int.Parse(material.levelUpmaterial3), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial3Quntity, level), 0));


            }
            if (material.levelUpmaterial4 == "SelfSoulGem")
            {
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial4Quntity, level), 0));

            }
            else if (material.levelUpmaterial4 != null && material.levelUpmaterial4 != string.Empty)
            {
                items.Add(new ItemDBEntity(int.Parse(material.levelUpmaterial4), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.levelUpmaterial4Quntity, level), 0));


            }
            return items;
        }

        /// <summary>
        /// The same slot handling as getAllLevelUpMaterial, but only for the two rank slots, and
        /// the quantity formula gets rank rather than level.
        /// </summary>
        public List<ItemDBEntity> getAllRankUpMaterial(string id, int rank, int level, int heroId)
        {
            AwakenMaterialExcelEntity material = GetDataByID(id + "_" + rank.ToString());
            List<ItemDBEntity> items = new List<ItemDBEntity>(); int soulGemId = HeroExcelManager.Instance.GetDataByID(heroId).soulGemItemId;

            if (material.rankMaterial1 == "SelfSoulGem")
            {
                // Here rank, not level, is the input to the quantity formula.
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.rankMaterial1Quantitiy, rank), 0));

            }
            else if (material.rankMaterial1 != null && material.rankMaterial1 != string.Empty)
            {
                items.Add(new ItemDBEntity(int.Parse(material.rankMaterial1), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.rankMaterial1Quantitiy, rank), 0));


            }

            if (material.rankMaterial2 == "SelfSoulGem")
            {
                items.Add(new ItemDBEntity(soulGemId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.rankMaterial2Quantitiy, rank), 0));

            }
            else if (material.rankMaterial2 != null && material.rankMaterial2 != string.Empty)
            {
                items.Add(new ItemDBEntity(int.Parse(material.rankMaterial2), (int)AwakenQuantityExcelManager.Instance.getItemAmount(material.rankMaterial2Quantitiy, rank), 0));


            }
            return items;
        }
    }


}
