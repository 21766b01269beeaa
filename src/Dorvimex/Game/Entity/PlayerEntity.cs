/*
 * Builds a compact, protobuf-serializable snapshot of a player from a PlayerDBEntity, and the
 * fillData overloads merge guild details and token items in afterwards. Player level, arena rank
 * level and server config are looked up lazily from static tables and cached. The setters of exp,
 * arenaExp and serverId drop the matching cache, so the next read recomputes it.
 * PlayerSummitArenaData adds a hero team, and the ProtoInclude tags let it travel as a
 * PlayerPartialData.
 */
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	[ProtoInclude(601, typeof(PlayerArenaData))]
	[ProtoInclude(602, typeof(PlayerSummitArenaData))]
	[ProtoContract]
	public class PlayerPartialData
	{
	    /// <summary>
	    /// Assigning through the exp setter also clears the level cache, so a default instance
	    /// reports level data for zero experience.
	    /// </summary>
	    public PlayerPartialData()
	    {
	        exp = 0;
	    }

		/// <summary>
		/// Copies the identity, experience, arena and hero-power fields, while guild and token
		/// fields keep their defaults until fillData is called. A null argument yields the same
		/// object as the parameterless constructor.
		/// </summary>
		public PlayerPartialData(PlayerDBEntity fullData)
		{
			if (fullData != null)
			{
				// This field has no ProtoMember, so it is not serialized.
				oriPlayerData = fullData;
				playerKey = fullData.playerKey;
				nickName = fullData.nickname;
				serverId = fullData.serverId;
				exp = fullData.exp;
				arenaExp = fullData.arenaExp;
				arenaELO = fullData.arenaELO;
				playerFunctionTime = fullData.playerFunctionTime;
				picName = fullData.picName;

				arenaAttackWinCount = fullData.arenaAttackWinCount;
				arenaDefendWinCount = fullData.arenaDefendWinCount;
				hyperArenaDefendTime = fullData.hyperArenaDefendTime;

				leaderId = fullData.LeaderHeroId;
				totalHeroFightPower = fullData.totalHeroFightPower;
			}
		}

		[ProtoMember(10)]
		public Int32 playerKey { get; set; }
		private Int32 _serverId;
		[ProtoMember(20)]
		public Int32 serverId
		{ 
			get { return _serverId; }
			set
			{
				_serverId = value; 
				_serverData = null;
			}
		}
		[ProtoMember(30)]
		public String nickName { get; set; }
		private Int32 _exp;
		[ProtoMember(40)]
		public Int32 exp 
		{ 
			get { return _exp; }
			set
			{
				_exp = value;
				_levelData = null;
			}
		}
		[NotMapped]
		private Int32 _arenaExp;
		[ProtoMember(50)]
		[Required]
		public Int32 arenaExp
		{ 
			get { return _arenaExp; }
			set
			{
				_arenaExp = value;
				_arenaLevelData = null;
			}
		}
		[ProtoMember(60)]
		public Int32 guildId { get; set; }
		[ProtoMember(62)]
		public String guildName { get; set; }
		[ProtoMember(64)]
		public GuildPositionType guildPosition { get; set; }
		[ProtoMember(66)]
		public String guildPicFrontName { get; set; }
		[ProtoMember(68)]
		public String guildPicBackName { get; set; }
		[ProtoMember(70)]
		public DateTime playerFunctionTime { get; set; }
		[ProtoMember(80)]
		public String picName { get; set; }
		[ProtoMember(90)]
		public Int32 chargeAmount { get; set; }
		[ProtoMember(100)]
		public Int32 arenaAttackWinCount { get; set; }
		[ProtoMember(110)]
		public Int32 arenaDefendWinCount { get; set; }
		[ProtoMember(120)]
		public Int32 talentQuantity { get; set; }
		[ProtoMember(130)]
		public DateTime hyperArenaDefendTime { get; set; }
		[ProtoMember(140)]
		public Int32 leaderId { get; set; }
		[ProtoMember(150)]
		public Int32 totalHeroFightPower { get; set; }
		[ProtoMember(55)]
		public float arenaELO;
		[ProtoMember(160)]
		public Dictionary<Int32, ItemDBEntity> playerTokens { get; set; }
		public PlayerDBEntity oriPlayerData;

		/// <summary>
		/// Null means levelData is recomputed from _exp on the next read.
		/// </summary>
		private PlayerLevelExpData _levelData;
		[NotMapped]
		public PlayerLevelExpData levelData
		{
			get
			{
				if (_levelData == null)
				{
					_levelData = PlayerLevelExcelManager.Instance.getLevelDataFromExp(_exp);
				}
				return _levelData;
			}
		}
		private ServerDataExcelEntity _serverData;
		/// <summary>
		/// Looked up by serverId on first read and reused until serverId is set again.
		/// </summary>
		public ServerDataExcelEntity serverData
		{
			get
			{
				if (_serverData == null)
				{
					_serverData = Dorvimex.Core.Data.DataWithIDManager<ServerDataExcelEntity, Int32>.Instance.GetDataByID(serverId);
				}
				return _serverData;
			}
		}
		[NotMapped]
		private ArenaRankLevelData _arenaLevelData;
		[NotMapped]
		public ArenaRankLevelData arenaLevelData
		{
			get
			{
				if (_arenaLevelData == null)
				{
					_arenaLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(_arenaExp);
				}
				return _arenaLevelData;
			}
		}

		/// <summary>
		/// Only the guild's display fields are taken, because guildId and guildPosition come from
		/// the GuildMemberDBEntity overload. A null guild leaves the object unchanged.
		/// </summary>
		public void fillData(GuildDBEntity guild)
		{
			if (guild != null)
			{
				guildName = guild.guildName;
				guildPicFrontName = guild.guildPicFrontName;
				guildPicBackName = guild.guildPicBackName;
			}
		}

		public void fillData(GuildMemberDBEntity guildMember)
		{
			if (guildMember != null)
			{
				// guildKey is nullable, and this line requires it to hold a value.
				guildId = guildMember.guildKey.Value;
				guildPosition = guildMember.guildPosition;
			}
		}

		/// <summary>
		/// The token map is created on first use even when the item is not a player token. Only
		/// PlayerToken items are kept, keyed by itemId, and a later item with the same itemId is
		/// ignored, so the first one wins. item and its excelData must not be null.
		/// </summary>
		public void fillData(ItemDBEntity item)
		{
			if (playerTokens == null)
			{
				playerTokens = new Dictionary<int, ItemDBEntity>();
			}
			if (item.excelData.itemType == ItemType.PlayerToken && !playerTokens.ContainsKey(item.itemId))
			{
				playerTokens.Add(item.itemId, item);
			}
		}
	}

	[ProtoContract]
	public class PlayerSummitArenaData : PlayerPartialData
	{
		[ProtoMember(100)]
		public List<HeroDBEntity> heroTeam = new List<HeroDBEntity>();
		[ProtoMember(200)]
		public Dictionary<int, SingleHeroFightData> teamData = new Dictionary<int, SingleHeroFightData>();

		public PlayerSummitArenaData() { }

		public PlayerSummitArenaData(
			PlayerDBEntity fullData, 
			HeroTeamDBEntity defendTeamData, 
			List<HeroDBEntity> arenaDefendTeam)
            : base(fullData)
		{
			// The passed list is stored as is, and teamData stays empty.
			heroTeam = arenaDefendTeam;
		}
	}
}
