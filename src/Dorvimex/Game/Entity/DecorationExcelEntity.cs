/*
 * Describes decoration rows keyed by an integer id, each with a type, picture and prefab names, a
 * starting status, a time span and a diamond cost. After each successful base load,
 * DecorationExcelManager rebuilds byDecorationTable by grouping rows by decorationType, so
 * getListByType answers without scanning. Until Init succeeds, the table is empty.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DecorationExcelEntity : DateTimeEventDataWithID<int>
    {
        public DecorationExcelEntity()
		{

		}
		
		public override int ID
		{
			get { return id; }
        }
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }
        [ProtoMember(20)]
        [CSVData("decorationType", Translator = "StringToEnumObject", EnumType = typeof(Game.Utilities.DecorationType))]
        public DecorationType decorationType { get; set; }
        [ProtoMember(30)]
        [CSVData("picName")]
        public string picName { get; set; }
        [ProtoMember(40)]
        [CSVData("prefabName")]
        public string prefabName { get; set; }
        [ProtoMember(50)]
        [CSVData("startingStatus", Translator = "StringToEnumObject", EnumType = typeof(Game.Utilities.DecorationStartingType))]
        public DecorationStartingType startingStatus { get; set; }
        [ProtoMember(60)]
        [CSVData("timeAfterStart", Translator = "StringToTimeSpan")]
        public System.TimeSpan timeAfterStart { get; set; }
        [ProtoMember(70)]
        [CSVData("directlyUnlockDiamond", Translator = "StringToInt")]
        public int directlyUnlockDiamond { get; set; }
        
    }

    public class DecorationExcelManager : DataWithIDManager<DecorationExcelEntity, int>
    {
        public static DecorationExcelManager Instance = new DecorationExcelManager();
        public Dictionary<DecorationType, List<DecorationExcelEntity>> byDecorationTable = new Dictionary<DecorationType, List<DecorationExcelEntity>>();
        
        protected override bool Init(bool forceInit = false)
        {
            bool ret = base.Init(forceInit);
            if (ret)
            {
                // Clearing first stops a forced reload from appending every row a second time.
                byDecorationTable.Clear();
                foreach (DecorationExcelEntity entity in GetList)
                {
                    if (!byDecorationTable.ContainsKey(entity.decorationType))
                    {
                        byDecorationTable.Add(entity.decorationType, new List<DecorationExcelEntity>());
                    }
                    // Rows keep their GetList order inside each type group.
                    byDecorationTable[entity.decorationType].Add(entity);
                }
            }

            return ret;
        }

        /// <summary>
        /// A known type returns the stored list itself, so changes to it alter the table. An
        /// unknown type gets a fresh empty list, never null.
        /// </summary>
        public List<DecorationExcelEntity> getListByType(DecorationType dType)
        {
            if (byDecorationTable.ContainsKey(dType))
            {
                return byDecorationTable[dType];
            }
            return new List<DecorationExcelEntity>();
        }
    }

    
}
