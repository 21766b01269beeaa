/*
 * Stores quantity formula rows and works out how much of an item is needed as multiplier ×
 * base^index + Constant. Either base or index can grow with the level passed in.
 */
using UnityEngine;
using System;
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
    public class AwakenQuantityExcelEntity : DataWithID<string>
    {
        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }
        [CSVData("multiplier" , Translator = "StringToInt")]
        [ProtoMember(20)]
        public int multiplier { get; set; }
        [ProtoMember(30)]
        [CSVData("baseHasLevel" , Translator = "StringToTFBool")]
        public bool baseHasLevel { get; set; }
        [CSVData("baseConstant" , Translator = "StringToFloat")]
        [ProtoMember(40)]
        public float baseConstant { get; set; }
        [ProtoMember(50)]
        [CSVData("indexHasLevel", Translator = "StringToTFBool")]
        public bool indexHasLevel { get; set; }
        [CSVData("IndexConstant" , Translator = "StringToInt")]
        [ProtoMember(60)]
        public int IndexConstant { get; set; }
        [CSVData("Constant" , Translator = "StringToInt")]
        [ProtoMember(70)]
        public int Constant { get; set; }

        public override string ID
        {
            get { return id; }
        }
    }



    public class AwakenQuantityExcelManager : DataWithIDManager<AwakenQuantityExcelEntity, string>
    {
        public static AwakenQuantityExcelManager Instance = new AwakenQuantityExcelManager();

        /// <summary>
        /// Example: with baseConstant 2 and baseHasLevel true, IndexConstant 2 and indexHasLevel
        /// false, multiplier 3, Constant 1 and level 1, base = 2+1+1 = 4 and index = 2, so 3 × 4² +
        /// 1 = 49.
        /// </summary>
        public float getItemAmount(string id, int level)
        {
            AwakenQuantityExcelEntity entity = GetDataByID(id);
            float baseItem;
            float indexItem;
            if (entity.baseHasLevel)
            {
                // Adding level + 1 means that level 0 still raises the base by one.
                baseItem = entity.baseConstant + level + 1;
                
            }
            else
            {
                baseItem = entity.baseConstant;
            }
            if (entity.indexHasLevel)
            {
                indexItem = entity.IndexConstant + level + 1;
            }
            else
            {
                indexItem =  entity.IndexConstant;
            }
            // The power is taken in double and only narrowed to float at the end, after multiplier
            // and Constant are applied.
            double result = (System.Math.Pow((double)baseItem,(double)indexItem));
            float need = (float)(entity.multiplier *result + entity.Constant);
            return need;
        }
    }


}
