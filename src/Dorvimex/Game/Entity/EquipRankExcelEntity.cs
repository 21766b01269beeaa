/*
 * Maps equipment rank rows, keyed by itemRank, to rank pictures and an enchant table that pairs
 * each level with the cumulative enchant points it needs. It also turns an item's accumulated
 * enchant points into a level plus progress toward the next level. The item supplies its rank, and
 * the manager's static Instance does the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class EquipRankExcelEntity : DataWithID<int>
	{
		public override int ID {
			get{
				return itemRank;
			}
		}
		
		[ProtoMember(10)]
		[CSVData("itemRank", Translator = "StringToInt")]
		public int itemRank  { get; set; }
		
		[ProtoMember(20)]
		[CSVData("rankPic")]
		public string rankPic  { get; set; }
		
		[CSVData("backPic")]
		[ProtoMember(25)]
		public string backPic  { get; set; }
		
		[ProtoMember(30)]
		[CSVData("enchantTable", Translator = "StringToIntIntDictionary")]
		public Dictionary<int, int> enchantTable = new Dictionary<int, int>();
		
		public override string ToString ()
		{
			return string.Format ("rank:{0}, pic:{1}", itemRank, rankPic);
		}
	}

    public class EquipRankExcelManager : DataWithIDManager<EquipRankExcelEntity, int>
    {
        public static EquipRankExcelManager Instance = new EquipRankExcelManager();

        public EquipLevelExpData getEnchantLevel(ItemExcelEntity item, int enchantPoint)
        {
            var rankEntity = this.GetDataByID(item.itemRank);
            
            // An unknown rank returns a result with no rankData, and totalExp is never set.
            if (rankEntity == null)
            {
                return new EquipLevelExpData();
            }

            EquipLevelExpData result = new EquipLevelExpData();
            result.rankData = rankEntity;

            var levelTable = rankEntity.enchantTable.Select(x => x.Key).ToList();
            var expTable = rankEntity.enchantTable.Select(x => x.Value).ToList();
            
            // BinarySearch needs the enchant values in ascending order as the dictionary
            // enumerates them. Levels and values are matched by position in the two lists.
            int index = expTable.BinarySearch(enchantPoint);
            
            if(index < 0)
            {
                // On a miss, ~index is the insertion point, so subtracting one picks the highest
                // threshold not above enchantPoint. With thresholds 0, 100, 300 and 150 points,
                // the insertion point is 2 and index becomes 1, so currentExp is 50 and
                // nextLevelExp is 200. Points below the first threshold give -1, which leaves
                // level unset.
                index = ~index - 1;
            }

            result.totalExp = enchantPoint;

            if (index >= 0)
            {
                result.level = levelTable[index];

                if (index < expTable.Count - 1)
                {
                    //有下一级
                    result.hasNextLevel = true;
                    result.currentExp = enchantPoint -  expTable[index];
                    result.nextLevelExp = expTable[index + 1] - expTable[index];
                }
                else
                {
                    //没有下一级
                    result.hasNextLevel = false;
                    // A value of -1 in both fields marks the top level.
                    result.currentExp = -1;
                    result.nextLevelExp = -1;
                }
            }
            
            return result;
        }
    }
    
}
