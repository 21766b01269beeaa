/*
 * Maps one row of the server table, holding per-server schedule times for arena, season refresh
 * and guild missions, plus an optional gatekeeper hero team. excelData looks up the server's
 * static configuration by serverId on every read, with no caching.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[Table("server")]
	[ProtoContract]
	public class ServerDBEntity
	{
		public ServerDBEntity()
		{
		}

		[ProtoMember(10)]
		[Required]
		[Key]
		public Int32 serverKey { get; set; }

		[ProtoMember(15)]
		[Required]
		public Int32 serverId { get; set; }

		[ForeignKey("gateKeeperHeroTeamKey")]
		public HeroTeamDBEntity gateKeeperHeroTeam { get; set; }
		[ProtoMember(20)]
		public Int32? gateKeeperHeroTeamKey { get; set; }

		[ProtoMember(30)]
		[Required]
		public DateTime arenaUpdateTime { get; set; }

		[ProtoMember(35)]
		[Required]
		public DateTime arenaOpenTime { get; set; }

		[ProtoMember(40)]
		[Required]
		public DateTime previousRefreshSeasonTime { get; set; }

		[ProtoMember(50)]
		[Required]
		public DateTime guildMissionUpdateTime { get; set; }
		
		[NotMapped]
		public ServerDataExcelEntity excelData
		{
			get
			{
				return DataWithIDManager<ServerDataExcelEntity, Int32>.Instance.GetDataByID(serverId);
			}
		}

		/// <summary>
		/// excelData must be found for serverId, because getName is read from it directly.
		/// </summary>
		public override string ToString()
		{
			return
				serverId + " " + excelData.getName + " " + previousRefreshSeasonTime.ToString();
		}
	}
}
