/*
 * Serializable weighted choice between drop lists: a group picks one list by weight, and each
 * entry resolves its list by id on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class DropItemListGroup{
		[ProtoMember(10)]
		public List<DropItemListData> dropItemListDataList = new List<DropItemListData>();

		public override string ToString ()
		{
			// The count check is needed because Aggregate without a seed throws on an empty
			// sequence.
			if (dropItemListDataList.Count > 0) {
				return dropItemListDataList.Select (a => a.ToString ()).Aggregate ((a, b) => a + "," + b);
			} else {
				return "<Empty List>";
			}
		}

		public List<ItemDBEntity> getRandomItems()
		{
			var descendingList = new List<DorvimexTuple<DropItemListData, int>> ();

			// Weights become running totals, and the first entry whose total exceeds the roll
			// wins. Weights 30, 50, 20 give totals 30, 80, 100, so a roll of 45 picks the second;
			// an empty group gives an empty list.
			int rangeSum = 0;
			foreach(DropItemListData item in dropItemListDataList){
				rangeSum += item.groupChance;

				DorvimexTuple<DropItemListData, int> entry = 
					new DorvimexTuple<DropItemListData, int>(item, rangeSum);

				descendingList.Add (entry);
			}

			int randomChanceScore = RandomGenerator.Instance.Next (rangeSum);

			foreach (DorvimexTuple<DropItemListData,int> item in descendingList) {
				if (item.item2 > randomChanceScore) {
					return item.item1.excelEntity.getRandomItems ();
				}
			}

			return new List<ItemDBEntity>();
		}
	}


	[ProtoContract]
	public class DropItemListData{
		[ProtoMember(10)]
		public string dropExcelEntityId = string.Empty;

		[ProtoMember(20)]
		public int groupChance = 0;

		DropItemListEntity _excelEntity;
		public DropItemListEntity excelEntity{
			// Fetched from DropItemListManager on first read and cached; the setter replaces the
			// cache.
			get{
				if (_excelEntity == null) {
					_excelEntity = DropItemListManager.Instance.GetDataByID (dropExcelEntityId);
				}
				return _excelEntity;
			}
			set{
				_excelEntity = value;
			}
		}

		public override string ToString ()
		{
			return dropExcelEntityId + "=" + groupChance;
		}
	}
}
