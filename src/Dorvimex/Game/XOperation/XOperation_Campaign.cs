/*
 * Holds an operation's campaign extension and the manager for base operation rows.
 * XOperation_Campaign uses xOp_key as both primary key and ID, so XOperationBase.campaignExtend
 * finds it with the operation's own key. XOperationBaseManager.getAllWithStatus filters every
 * operation row by server and by status at a given time, with no player.
 */
namespace Dorvimex.Game.XOperation
{
	using System;
	using System.Xml.Serialization;
	using System.Data.Entity;
	using System.Data.Entity.ModelConfiguration;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Collections.Generic;
	using System.Linq;

	using ProtoBuf;
	using Dorvimex.Core.Data;
	using Dorvimex.Core.DataStructures;
	using Dorvimex.Game.Entity;
	using Dorvimex.Game.Utilities;

	using UnityEngine;

	[Table("xo_extend_campaign")]
	[ProtoContract]
	public class XOperation_Campaign : DateTimeEventDataWithID<int>
	{
		public XOperation_Campaign()
		{
		}

		public override int ID
		{
			get
			{
				return xOp_key;
			}
		}

		[ForeignKey("xOp_key")]
		public XOperationBase xOperationBase { get; set; }

		[ProtoMember(20)]
		[Required]
		[Key]
		public int xOp_key { get; set; }

		[ProtoMember(30)]
		[Required]
		public string targetChapter { get; set; }

		[ProtoMember(40)]
		[Required]
		public int targetHeroId { get; set; }

		[NotMapped]
		public HeroExcelEntity targetHeroExcel
		{
			get
			{
				// Looked up on every read, not cached.
				return HeroExcelManager.Instance.GetDataByID(targetHeroId);
			}
		}
	}

    //---------------------------------------------------------------------
    public class XOperation_CampaignManager : DataWithIDManager<XOperation_Campaign, int>
    {
    }

    //---------------------------------------------------------------------
    public class XOperationBaseManager : DataWithIDManager<XOperationBase, int>
	{
        public static XOperationBaseManager Instance = new XOperationBaseManager();

		public List<XOperationBase> getAllWithStatus(DateTime dt, HashSet<XOperationStatus> allowStatus, int serverId = 0)
		{
			List<XOperationBase> result = new List<XOperationBase>();
			foreach (XOperationBase item in GetList)
			{
				// serverId 0 skips the server filter. Otherwise serverKeyList must contain the id,
				// and a null or "0" serverKeys counts as every loaded server.
				if (serverId == 0 || item.serverKeyList.Contains(serverId))
				{
					// Status is computed with no player, so an enabled row with constraints counts
					// as Working. RivalSeason rows are kept whatever their status, even when
					// disabled.
					if (allowStatus.Contains(item.getOperationStatus(dt, null)) || item.opeationType == XOpeartionType.RivalSeason)
					{
						result.Add(item);
					}
				}
			}
			return result;
		}
    }	
}
