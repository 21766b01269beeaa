/*
 * Describes drop lists in which each entry is rolled on its own for whether its item drops and for
 * a quantity value in its range. A list collects every entry that dropped. Rows come from CSV,
 * where the drop cell splits into inner lists of item id, chance, from and to.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class DropItemEntry{
		[ProtoMember(10)]
		public int itemId;

		[ProtoMember(20)]
		public float chance;

		[ProtoMember(30)]
		public float fromValue;

		[ProtoMember(40)]
		public float toValue;

		public ItemDBEntity getRandomItem(){
			// The item drops when chance exceeds this roll times 100. The bounds are ordered so
			// from is never above to: fromValue 5, toValue 2 and a second roll of 0.5 give
			// quantityPoint 3.5, while quantity stays 0.
			float gotChance = (float)(RandomGenerator.Instance.NextDouble () * 100);
			float from = fromValue > toValue ? toValue : fromValue;
			float to= fromValue > toValue ? fromValue : toValue;

			// is get the item
			if (chance > gotChance) {
				var item = new ItemDBEntity ();
				item.itemId = itemId;
				item.quantity = 0;

				// get the random quantity (from to to)
				double gotQuantityPoint = from + RandomGenerator.Instance.NextDouble () * (to - from);
				item.quantityPoint = (float)gotQuantityPoint;

				return item;
			}

			return null;
		}

		public override string ToString ()
		{
			return string.Concat(new object[] { itemId,"[",chance,"] ",fromValue,"~", toValue});

		}
	}

	[ProtoContract]
	public class DropItemListEntity : DataWithID<string> {
		public override string ID {
			get {
				return id;
			}
		}

		[ProtoMember(10)]
		[CSVData("id")]
		public string id {
			get;
			set;
		}

		[CSVData("dropItemsData", Translator = "StringToDropItemList")]
		[ProtoMember(20)]
		public List<DropItemEntry> dropItemsData {
			get;
			set;
		} 

		//random item in drop item group 
		public List<ItemDBEntity> getRandomItems(){
			// Each entry is rolled independently, so the result can hold none, some or all items;
			// a null dropItemsData gives an empty list.
			var returnList = new List<ItemDBEntity> ();
			if (dropItemsData != null) {
				
				foreach (DropItemEntry item in dropItemsData) {
					// get the entity
					var dropItem = item.getRandomItem ();

					if (dropItem != null) {
						returnList.Add (dropItem);
					}
				}
			}
			return returnList;
		}

		#region CSV to data param

		/// <summary>
		/// A row that StringListToDropItemEntry cannot convert is left out, and any other failure
		/// returns an empty list rather than throwing.
		/// </summary>
		public object StringToDropItemList(string str)
		{
			try{
				List<DropItemEntry> returnList = new List<DropItemEntry> ();
				List<StringList> stringList = (List<StringList>)StringToListOfStringList (str);
				foreach(var a in stringList){
					DropItemEntry dbEntity = StringListToDropItemEntry(a);

					if (dbEntity != null) {
						returnList.Add (dbEntity);							
					}
				}
				return returnList;
			}catch(Exception e){
				return new List<DropItemEntry>();
			}
		}

		DropItemEntry StringListToDropItemEntry(StringList strList)
		{
			// Values are read as item id, chance, from, to; fewer than four or a non-numeric one
			// returns null, and extra values are ignored.
			var result = new DropItemEntry ();
			try{
				result.itemId          = Convert.ToInt32 (strList.List [0]);
				result.chance          = Convert.ToSingle (strList.List [1]);
				result.fromValue       = Convert.ToSingle (strList.List [2]);
				result.toValue         = Convert.ToSingle (strList.List [3]);
				return result;
			}catch (Exception e) {
				return null;
			}
		}

		#endregion
	}
}
