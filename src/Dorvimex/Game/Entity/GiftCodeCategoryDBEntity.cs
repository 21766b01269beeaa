/*
 * Describes a gift code category in the gift_code_categoty table: a name and the items it grants.
 * The items are kept in one text column, itemStr, as "id:quantity" pairs separated by ';'.
 * itemList converts between that string and ItemDBEntity objects in both directions. It is stored
 * in neither the database nor the protobuf contract, so itemStr alone carries the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[Table("gift_code_categoty")]
	[ProtoContract]
	public class GiftCodeCategoryDBEntity
	{
		#region Public Fields

		/// <summary>
		/// 預設建構函式
		/// </summary>
		public GiftCodeCategoryDBEntity()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// 禮物碼類別編號
		/// </summary>
		[ProtoMember( 10 )]
		[Key]
		public int id { get; set; }

		/// <summary>
		/// 禮物碼類別名稱
		/// </summary>
		[ProtoMember( 20 )]
		[StringLength( 60 )]
		public string categoryName { get; set; }

		/// <summary>
		/// 道具字串
		/// </summary>
		[ProtoMember( 30 )]
		[StringLength( 200 )]
		public string itemStr { get; set; }

		/// <summary>
		/// 道具列表
		/// </summary>
		[NotMapped]
		public List<ItemDBEntity> itemList
		{
			get
			{
				if ( itemStr == string.Empty )
					return new List<ItemDBEntity>();

				List<ItemDBEntity> returnList;

				try
				{
					// Example: "101:5;202:1" gives items (101,5) and (202,1). A pair without a ':'
					// or with a non-numeric part, or an itemStr that is null, throws into the
					// catch below, so the whole list comes back empty rather than partly filled.
					string[] str = itemStr.Split( new char[] { ';' } );
					List<ItemDBEntity> itemList = new List<ItemDBEntity>();

					foreach ( string s in str )
					{
						string[] items = s.Split( new char[] { ':' } );
						int itemId = Convert.ToInt32( items[0] );
						int quantity = Convert.ToInt32( items[1] );
						itemList.Add( new ItemDBEntity( itemId, quantity ) );
					}

					returnList = itemList;
				}
				catch ( Exception )
				{
					returnList = new List<ItemDBEntity>();
				}

				return returnList;
			}
			set
			{
				// An empty or null list stores null, which the getter turns back into an empty
				// list through its catch.
				if ( value == null || value.Count == 0 )
					itemStr = null;
				else
					itemStr = value.Select( x => x.itemId + ":" + x.quantity ).Aggregate( ( a, b ) => a + ";" + b );
			}
		}
		#endregion
	}
}
