/*
 * Maps one logged chat line to the log_chat table, with sender, target, chat type, text and time.
 * The target name and text getters substitute the literal "Null" for null or empty values, so
 * reads never see an empty string while the backing fields keep whatever was set.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[global::System.ComponentModel.DataAnnotations.Schema.Table("log_chat")]
	[global::ProtoBuf.ProtoContract]
	public class ChatLogDBEntity
	{
		[global::System.ComponentModel.DataAnnotations.Key]
		public int LogKey { get; set; }

		[global::System.ComponentModel.DataAnnotations.Required]
		public int playerID { get; set; }

		[global::System.ComponentModel.DataAnnotations.Required]
		public string playerName { get; set; }

		[global::System.ComponentModel.DataAnnotations.Required]
		public string chatType { get; set; }

		[global::System.ComponentModel.DataAnnotations.Required]
		public int targetID { get; set; }

		/// <summary>
		/// Returns "Null" when the stored name is null or empty; the setter stores the value
		/// unchanged.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		public string targetName
		{
			get
			{
				if (this._targetName == null || this._targetName == string.Empty)
				{
					return "Null";
				}
				return this._targetName;
			}
			set
			{
				this._targetName = value;
			}
		}

		/// <summary>
		/// Same "Null" substitution as targetName; the column is limited to 500 characters.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::System.ComponentModel.DataAnnotations.StringLength(500)]
		public string chatContent
		{
			get
			{
				if (this._chatContent == null || this._chatContent == string.Empty)
				{
					return "Null";
				}
				return this._chatContent;
			}
			set
			{
				this._chatContent = value;
			}
		}

		[global::System.ComponentModel.DataAnnotations.Required]
		public DateTime chatTime { get; set; }

		private string _targetName;

		private string _chatContent;
	}
}
