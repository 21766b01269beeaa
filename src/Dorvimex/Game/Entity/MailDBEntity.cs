/*
 * Maps a player's mail row in the mail table: sender, receiver, title, content, read flag and
 * timestamps. Gift items are held in the giftItems list for protobuf, while giftItemsStr packs
 * them into one database column as "id=quantity" entries joined by ','. The getTranslate methods
 * render the title, sender or content for display. A marked text is looked up as a localization
 * template, and the remaining segments fill its placeholders, each segment itself localized when
 * it holds category,key pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	[Table("mail")]
	[ProtoContract]
	public class MailDBEntity
	{
		/// <summary>
		/// These separators apply only to the placeholder segments of translated text, not to
		/// giftItemsStr, which uses '=' and ','.
		/// </summary>
		private const char ITEM_SPLIT_MARK = ':';
		private const char ATTR_SPLIT_MARK = ',';
		private static string s_MailReplaceTextCategory = "MailReplaceTextCategory";

		public MailDBEntity() { }

		[Key]
		[ProtoMember(10)]
		public int mailKey { get; set; }

		[ProtoMember(20)]
		[Required]
		[StringLength(100)]
		public string senderName { get; set; }

		/// <summary>
		/// 該封郵件的收件人
		/// </summary>
		[ForeignKey("recieverKey")]
		public PlayerDBEntity reciever { get; set; }

		/// <summary>
		/// 該封郵件的收件人編號
		/// </summary>
		public int recieverKey { get; set; }

		[ProtoMember(40)]
		[StringLength(100)]
		[Required]
		public string title { get; set; }

		[ProtoMember(50)]
		[Required]
		[StringLength(1000)]
		public string content { get; set; }

		[NotMapped]
		[ProtoMember(60)]
		public List<ItemDBEntity> giftItems = new List<ItemDBEntity>();

		[Required]
		[StringLength(500)]
		public string giftItemsStr
		{
			get
			{
				// Example: items (101,5) and (7,2) become "101=5,7=2". No items yields the game's
				// database empty marker, so the Required column always gets a value.
				List<string> la = this.giftItems.Select( a => a.itemId.ToString() + "=" + a.quantity ).ToList();

				if ( la == null || la.Count == 0 )
				{
					return GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				}
				else
				{
					var temp = la.Aggregate( ( a, b ) => a + "," + b );
					return temp;
				}
			}
			set
			{
				if ( value == GameDefinitions.Instance.DATABASE_EMPTY_STRING )
				{
					this.giftItems = new List<ItemDBEntity>();
				}

				try
				{
					// Each entry is split on '=' and parsed into an item. Any bad entry throws,
					// and the catch replaces the whole list with an empty one, so a partly parsed
					// list is never kept.
					string[] la = value.Split( new char[] { ',' } );

					if ( la.Length > 0 )
					{
						this.giftItems = la.Select( a => a.Split( new char[] { '=' } ) )
							.Select( a =>
							{
								ItemDBEntity t = new ItemDBEntity();

								t.itemId = Convert.ToInt32( a[0] );
								t.quantity = Convert.ToInt32( a[1] );

								return t;
							} ).ToList();
					}
					else
					{
						this.giftItems = new List<ItemDBEntity>();
					}
				}
				catch ( Exception )
				{
					this.giftItems = new List<ItemDBEntity>();
				}
			}
		}

		[ProtoMember(70)]
		[Required]
		public bool isRead { get; set; }

		[ProtoMember(80)]
		[Required]
		public DateTime mailTime { get; set; }

		[ProtoMember(90)]
		[Required]
		public DateTime realSendingTime { get; set; }

		public string getTranslateTitle()
		{
			return this.getTranslateString( title );
		}

		public string getTranslateSender()
		{
			return this.getTranslateString( senderName );
		}

		public string getTranslateContent()
		{
			return this.getTranslateString( content );
		}

		/// <summary>
		/// Text without "##" comes back unchanged. Otherwise it is split on MAIL_SPECIAL_SPLIT_MARK
		/// with empty pieces dropped. The first piece is a key in the MailReplaceTextCategory
		/// localization category, and that text becomes a string.Format template. Every later piece
		/// fills placeholder {i-1} in order.
		/// </summary>
		private string getTranslateString( string str )
		{
			if ( str.Contains( "##" ) )
			{
				string[] splitChar = { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK };
				string[] splitStr = str.Split( splitChar, StringSplitOptions.RemoveEmptyEntries );
				if ( splitStr.Length > 0 )
				{
					string translateString = "";
					translateString = Localizer.GetLocalization( s_MailReplaceTextCategory, splitStr[0].ToString(), true );

					if ( splitStr.Length > 1 )
					{
						string[] replaceText = new string[splitStr.Length - 1];
						for ( int i = 1; i < splitStr.Length; i++ )
						{
							// A piece containing ',' is read as a list joined by ':', where each
							// element is a "category,key" pair that gets localized. Elements that
							// do not split into exactly two parts are kept as written. Each result
							// is followed by two spaces, so "Item,101:Item,102" gives "A  B  ".
							if ( splitStr[i].Contains( ATTR_SPLIT_MARK ) )
							{
								string content = string.Empty;

								string[] splitArray = splitStr[i].Split( new char[] { ITEM_SPLIT_MARK } );

								foreach ( string s in splitArray )
								{
									string[] detail = s.Split( new char[] { ATTR_SPLIT_MARK } );
									string t = string.Empty;
									if ( detail.Length == 2 )
										t = Localizer.GetLocalization( detail[0], detail[1], true );
									else
										t = s;
									content += t + "  ";
								}

								replaceText[i - 1] = content;
							}
							else
							{
								replaceText[i - 1] = splitStr[i];
							}
						}

						// The template must not use a placeholder index at or beyond the number of
						// replacement pieces, or string.Format throws; no catch surrounds this
						// call.
						translateString = string.Format( translateString, replaceText );
					}

					return translateString;
				}

				return str;
			}

			return str;
		}
	}
}
