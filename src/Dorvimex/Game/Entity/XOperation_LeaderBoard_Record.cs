/*
 * Stores one ranked row of an operation's leaderboard on a server, for either a player or a guild
 * as leaderBoardMainType says. The absorbData overloads fill it from another row, a player or a
 * guild. On guild rows, playerKey, playerNickname, playerIcon and playerLevel hold the guild's
 * key, name, front picture and level.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[Table("xo_record_leaderboard")]
	[ProtoContract]
	public class XOperation_LeaderBoard_Record
	{
		public XOperation_LeaderBoard_Record()
		{
		}
		
		[Key]
		[Required]
		public Int32 key { get; set; }
		[Required]
		[ProtoMember(5)]
		public Int32 serverKey { get; set; }
		[ForeignKey("xopBaseKey")]
		public Dorvimex.Game.XOperation.XOperationBase xopBase { get; set; }
		[ProtoMember(10)]
		[Required]
		public Int32 xopBaseKey { get; set; }

		[ProtoMember(20)]
		[Required]
		public Int32 rank { get; set; }

		[Required]
		[ProtoMember(15)]
		public LeaderBoardMainType leaderBoardMainType;
		[Required]
		[ProtoMember(30)]
		public Int32 playerKey { get; set; }    // can also be guildKey, depends on leaderboardmaintype
		[ProtoMember(32)]
		[StringLength(50)]
		public String playerNickname { get; set; }
		[ProtoMember(34)]
		[StringLength(50)]
		public String playerIcon { get; set; }
		[Required]
		[ProtoMember(36)]
		public Int32 playerLevel { get; set; }

		[Required]
		[ProtoMember(40)]
		public Int64 comapreValue { get; set; }
		[Required]
		[StringLength(100)]
		[ProtoMember(50)]
		public String additionalValue { get; set; }

		[ProtoMember(60)]
		public Int32 guildKey { get; set; }
		[ProtoMember(70)]
		[StringLength(100)]
		public String guildName { get; set; }

		/// <summary>
		/// Copies every field except the row key and the navigation property, so an existing row
		/// can take a freshly computed ranking.
		/// </summary>
		public void absorbData(XOperation_LeaderBoard_Record data)
		{
			leaderBoardMainType = data.leaderBoardMainType;
			serverKey = data.serverKey;
			xopBaseKey = data.xopBaseKey;
			rank = data.rank;
			playerKey = data.playerKey;
			comapreValue = data.comapreValue;
			additionalValue = data.additionalValue;
			playerNickname = data.playerNickname;
			playerIcon = data.playerIcon;
			playerLevel = data.playerLevel;
			guildKey = data.guildKey;
			guildName = data.guildName;
		}

		/// <summary>
		/// Sets the identity and display fields only, leaving rank, serverKey, xopBaseKey and
		/// comapreValue to the caller. Without guild arguments, guildKey is -1 and guildName is
		/// empty. playerDBEntity.levelData must not be null.
		/// </summary>
		public void absorbData(PlayerDBEntity playerDBEntity, Int32 guildKey = -1, String guildName = "")
		{
			leaderBoardMainType = LeaderBoardMainType.Player;
			playerKey = playerDBEntity.playerKey;
			playerNickname = playerDBEntity.nickname;
			playerIcon = playerDBEntity.picName;
			playerLevel = playerDBEntity.levelData.level;
			this.guildKey = guildKey;
			this.guildName = guildName;
		}

		/// <summary>
		/// The guild's own key goes into playerKey, while guildKey and guildName are left
		/// unchanged.
		/// </summary>
		public void absorbData(GuildDBEntity guildDBEntity)
		{
			leaderBoardMainType = LeaderBoardMainType.Guild;
			playerKey = guildDBEntity.guildKey;
			playerNickname = guildDBEntity.guildName;
			playerIcon = guildDBEntity.guildPicFrontName;
			playerLevel = guildDBEntity.guildLevel;
		}

		/// <summary>
		/// Server 3, operation 12, rank 1, player 500 and value 9000 print as "3/12 :R1, P500,
		/// V9000".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}/{1} :R{2}, P{3}, V{4}", serverKey, xopBaseKey, rank, playerKey, comapreValue);
		}
	}
}
