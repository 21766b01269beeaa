/*
 * Maps one row of the xs_chapter table, loaded from CSV and serialized with protobuf, to a chapter
 * reward: the stars needed, a chest picture and the items granted. The CSVData translators named
 * on each property convert the cells, and StringToItemList turns the item cell into item entities.
 */
using UnityEngine;
using System.Collections.Generic;   
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table ("xs_chapter")]
	public class ChapterBonusExcelEntity : DateTimeEventDataWithID<int> {
		public override int ID {
			get {
				return id;
			}
		}

		[ProtoMember(10)]
		[CSVData("id",Translator = "StringToInt")]
		public int id {
			get;
			set;
		}

		[ProtoMember(20)]
		[CSVData("chapterId")]
		public string chapterId {
			get;
			set;
		}

		[ProtoMember(30)]
		[CSVData("requireStars",Translator = "StringToInt")]
		public int requireStars {
			get;
			set;
		}

		[ProtoMember(40)]
		[CSVData("chestPic")]
		public string chestPic {
			get;
			set;
		}

		[ProtoMember(50)]
		[CSVData("itemList",Translator = "StringToItemList")]
		public List<ItemDBEntity> itemList {
			get;
			set;
		} 

		/// <summary>
		/// Line breaks are stripped first. Each inner list of exactly two values becomes item id
		/// then quantity, so ["5","3"] gives item 5 with quantity 3, and lists of another length or
		/// values that fail to convert are skipped.
		/// </summary>
		public object StringToItemList(string str){
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if(str == string.Empty || str == null){
				return new List<ItemDBEntity>();
			}
			DataBase database = new DataBase ();
			List<ItemDBEntity> returnrewards = new List<ItemDBEntity> ();
			List<StringList> rewardlist = (List<StringList>)database.StringToListOfStringList (str);
			foreach (StringList a in rewardlist) {
				if (a.List.Count == 2) {
					try{
						ItemDBEntity dbEntity = new ItemDBEntity ();
						dbEntity.itemId = Convert.ToInt32 (a.List [0]);
						dbEntity.quantity = Convert.ToInt32 (a.List [1]);
						returnrewards.Add (dbEntity);		
					}catch (Exception e) {

					}
				}
			}
			return returnrewards;
		}
	}
}
