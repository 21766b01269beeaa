/*
 * Describes item rows and derives display and gameplay data from them: localized name and text, an
 * attribute map, combine materials, rank pictures, a scrap target, and the stages that drop the
 * item. Several properties cache their first result in private fields, so they reflect the entity
 * as it was at that first read. It draws on EquipRankExcelManager, ItemExcelManager,
 * ItemDisplayTextManager and CampaignStageExcelManager. StringToItemAttributeList is the
 * translator named by the itemAttributes column.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System.Collections.Generic;
using System;

namespace Dorvimex.Game.Entity
{

	[ProtoContract]
	public class ItemExcelEntity : DataWithID<int>
	{
		[ProtoMember(10)]
		[CSVData("id", Translator = "StringToInt")]
		public int id { get; set; }

		public override int ID {
			get {
				return id;
			}
		}
		private static string s_ItemNameCategory = "ItemNameCategory";
		public static string s_ItemDisplayTextCategory = "ItemDisplayTextCategory";
		public string getName 
		{
			get 
			{
				return Localizer.GetLocalization (s_ItemNameCategory, id.ToString (), true);
			}
		}
			

		[ProtoMember(15)]
		[CSVData("itemPic")]
		public string itemPic { get; set; }

		[ProtoMember(20)]
		[CSVData("itemType",Translator="StringToEnumObject",EnumType=typeof(ItemType))]
		public ItemType itemType;

        [ProtoMember(25)]
        [CSVData("itemBackRank", Translator = "StringToInt")]
        public int itemBackRank;

        [ProtoMember(30)]
		[CSVData("itemRank",Translator="StringToInt")]
		public int itemRank;

        [ProtoMember(40)]
		[CSVData("showMaterial",Translator="StringToEnumObject",EnumType=typeof(ItemShowMaterialType))]
		public ItemShowMaterialType showMaterial;

		[ProtoMember(50)]
		[CSVData("itemAttributes",Translator="StringToItemAttributeList")]
		public List<ItemAttribute> itemAttributesList = new List<ItemAttribute>();

		/// <summary>
		/// Cache behind itemAttributes, built once from itemAttributesList, so later edits to the
		/// list are not seen. When two attributes share a type, the later one wins.
		/// </summary>
		Dictionary<AttributeType,ItemAttribute> m_itemAttributes;
		public Dictionary<AttributeType,ItemAttribute> itemAttributes
		{
			get{
				if(m_itemAttributes == null)
				{
					m_itemAttributes = new Dictionary<AttributeType, ItemAttribute> ();
					foreach(var att in itemAttributesList)
					{
						m_itemAttributes[att.attributeType] = att;
					}
				}
				return m_itemAttributes;
			}
		}

	
		[ProtoMember(60)]
		[CSVData("sellGoldPrice",Translator="StringToInt")]
		public int sellGoldPrice;

		[ProtoMember(70)]
		[CSVData("enchantPoint",Translator="StringToInt")]
		public int enchantPoint;

		[ProtoMember(80)]
		[CSVData("requireLevel",Translator="StringToInt")]
		public int requireLevel;

		[ProtoMember(90)]
		[CSVData("combineMaterials",Translator = "StringToIntIntDictionary")]
		public Dictionary<int,int> combineMaterials = new Dictionary<int, int> ();

		[ProtoMember(100)]
		[CSVData("combineGoldPrice",Translator="StringToInt")]
		public int combineGoldPrice;

		#region UI_Properties

		public string getBaseDisplayText 
		{
            get
            {
				return Localizer.GetLocalization (s_ItemDisplayTextCategory, id.ToString(), true); 
			}
		}
		/// <summary>
		/// Here enchantPoint is the caller's argument, not the field of the same name.
		/// </summary>
		public List<string> getFinalDisplayTextList(int enchantPoint)
		{
			return ItemDisplayTextManager.Instance.getDisplayStringList (this, enchantPoint);
		}

		public string getFinalDisplayText(int enchantPoint)
		{
			return ItemDisplayTextManager.Instance.getDislayString (this , enchantPoint);
		}
		[ProtoMember(110)]
		[CSVData("isFarquestBroadcast",Translator="StringToTFBool")]
		public bool isFarquestBroadcast {get;set;}

		/// <summary>
		/// Cache for combineMatrialsItemList. Material ids with no item row are dropped, so the
		/// list can be shorter than combineMaterials.
		/// </summary>
		List<ItemDBEntity> _combineMatrialsItemList;
		public List<ItemDBEntity> combineMatrialsItemList
		{
			get{
				if(_combineMatrialsItemList == null)
				{
					_combineMatrialsItemList = new List<ItemDBEntity> ();
					foreach (var item in combineMaterials)
					{
						var itemEntity = ItemExcelManager.Instance.GetDataByID (item.Key);
						if (itemEntity != null) {
							ItemDBEntity newItemEntity = new ItemDBEntity ();
							newItemEntity.itemId = item.Key;
							newItemEntity.quantity = item.Value;
							_combineMatrialsItemList.Add (newItemEntity);
						}
					}
				}
				return _combineMatrialsItemList;
			}
		}
            
        public EquipRankExcelEntity rankExcelEntity
        {
            get { return EquipRankExcelManager.Instance.GetDataByID(itemRank); }
        }

		/// <summary>
		/// Background picture for itemBackRank. An unknown rank falls back to the first row in the
		/// rank list.
		/// </summary>
		public string itmeBackPic {
			get {
				var rankEntity =  EquipRankExcelManager.Instance.GetDataByID (itemBackRank);
				if (rankEntity != null) {
					return rankEntity.backPic;
				}
				return EquipRankExcelManager.Instance.GetList [0].backPic;
			}
		}
            
        public ItemExcelEntity getScrapTargetItem
        {
            get
            {
                if (itemAttributes.ContainsKey(AttributeType.ScrapTarget))
                {
                    // The ScrapTarget attribute's baseValue is read as the target item id.
                    int targetId = itemAttributes[AttributeType.ScrapTarget].baseValue;
                    return ItemExcelManager.Instance.GetDataByID(targetId);
                }

                return null;
            }
        }
        /// <summary>
        /// Parses text such as "A:10:2;B:5", where A and B name AttributeType members. Segments are
        /// split on ';' and parts on ':', and empty pieces are skipped. Only segments with exactly
        /// three parts become attributes (type, baseValue, increaseValue), so "B:5" is dropped. A
        /// segment whose type or numbers fail to parse is also dropped, because the exception is
        /// swallowed. Null or empty input gives an empty list.
        /// </summary>
        public object StringToItemAttributeList(string str)
		{
			List<ItemAttribute> itemAttributesList= new List<ItemAttribute>();

			if (str == null || str == string.Empty)
            {
				return itemAttributesList;
			}
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			List<StringList> list = new List<StringList>();
			var result =  str.Split(";".ToCharArray());
			for (int i = 0, length = result.Length; i < length; i++)
			{
				if (result[i].Length > 0)
				{
					try
					{
						list.Add(new StringList());
						// The entry just added is the last one in list; empty segments add none.
						list[list.Count - 1].List = new List<string>();
						var result2 =  result[i].Split(":".ToCharArray());
						for (int j = 0, length2 = result2.Length; j < length2; j++)
						{
							if (result2[j].Length > 0)
							{
								try
								{
									list[list.Count - 1].List.Add(result2[j]);
								}
								catch (Exception)
								{
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			if (list != null)
			{
				foreach (var item in list)
				{
					try
					{
						if (item.List.Count == 3)
						{
							ItemAttribute addItemAttribute = new ItemAttribute ();
							addItemAttribute.typeString = item.List [0];
							addItemAttribute.attributeType = (AttributeType)Enum.Parse (typeof(AttributeType), addItemAttribute.typeString);
							addItemAttribute.baseValue = Convert.ToInt32 (item.List [1]);
							addItemAttribute.increaseValue = Convert.ToInt32 (item.List [2]);
							itemAttributesList.Add (addItemAttribute);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return itemAttributesList;
		}

		/// <summary>
		/// Cache for getDropStageList. A null result from the stage manager is not stored, so the
		/// manager is asked again on the next read.
		/// </summary>
		List<CampaignStageExcelEntity> _dropStageList;
        public List<CampaignStageExcelEntity> getDropStageList
        {
            get
            {
                if(_dropStageList == null)
                    _dropStageList = CampaignStageExcelManager.Instance.getStagesDropItem(id);
                return _dropStageList;               
            }
        }
        #endregion
		#region OVERRIDE


		/// <summary>
		/// Joins id, name, type, sell price, enchant points and required level, separated by
		/// commas.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("{0},{1},{2},{3},{4},{5}" , new object[]{ id.ToString() , getName , itemType.ToString() , sellGoldPrice , enchantPoint , requireLevel});
		}
		#endregion
	}


	public class ItemExcelManager : DataWithIDManager<ItemExcelEntity, int>
	{

	}
}
