/*
 * Maps an automatic chat message for one server to the xc_auto_chat table, with its text, enabled
 * flag, first send time, interval and counts of planned and made sends.
 */
using System;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("xc_auto_chat")]
	public class XAutomaticChatDBEntity
	{
		[Key]
		[Required]
		public int key { get; set; }

		[Required]
		public int serverId { get; set; }

		[Required]
		[StringLength(500)]
		public string chatContent { get; set; }

		[Required]
		public bool isEnable { get; set; }

		[Required]
		public DateTime firstMessageTime { get; set; }

		[Required]
		public int totalSendCount { get; set; }

		[Required]
		public int alreadySendCount { get; set; }

		[Required]
		public int intervalSeconds { get; set; }

		/// <summary>
		/// Schedules from the first time rather than the last send: with an interval of 60 seconds
		/// and 3 sends made, the next time is firstMessageTime plus 180 seconds. Not stored in the
		/// database.
		/// </summary>
		[NotMapped]
		public DateTime getNextMessageTime
		{
			get
			{
				return this.firstMessageTime.AddSeconds((double)(this.intervalSeconds * this.alreadySendCount));
			}
		}
	}
}
