/*
 * Defines the wire pair for operation code 98. The request reports a checkpoint, a starting wave
 * and a stage id. The response returns a result code, member and guild records, bonus items, the
 * next bonus entry and two high values. Both sides follow the same round trip:
 * CreateInstanceFromString builds a blank instance through the private constructor, and
 * Deserialize copies each field from the object OperationBase parses, leaving defaults when that
 * parse returns null. Every ProtoMember tag must stay fixed, since the tags identify each field on
 * the wire.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for SetGuildDungeonCheckPoint.
	/// </summary>
	[ProtoContract]
	public class SetGuildDungeonCheckPointRequest : RequestBase {
		[ProtoMember(10)]
		public int checkPoint;

        /// <summary>
        /// Tag 15 places this field between checkpoint and stageId; protobuf matches fields by tag
        /// number, not by declaration order.
        /// </summary>
        [ProtoMember(15)]
        public int startWave;

        [ProtoMember(20)]
        public string stageId = string.Empty;		
		
		public override byte Code
		{
			get
			{
				return 98;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private SetGuildDungeonCheckPointRequest()
		{
		}
		
        /// <summary>
        /// Parameters map in order: cp to checkPoint, sw to startWave and id to stageId.
        /// </summary>
        public SetGuildDungeonCheckPointRequest(int cp, int sw, string id)
        {
            checkPoint = cp;
            startWave = sw;
            stageId = id;
        }
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			SetGuildDungeonCheckPointRequest req = new SetGuildDungeonCheckPointRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			SetGuildDungeonCheckPointRequest newReq = OperationBase.Deserialize<SetGuildDungeonCheckPointRequest>(str);

			if(newReq != null)
			{
				// Each of the three fields must be copied here. A field added to the request but
				// left out of this block would be parsed and then dropped.
				this.checkPoint = newReq.checkPoint;
                this.startWave = newReq.startWave;
                this.stageId = newReq.stageId;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for SetGuildDungeonCheckPoint.
	/// After receiving RequestPacket of SetGuildDungeonCheckPoint at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	/// 
	/// - resultCode : result code for process
	/// - guildMemberData : native guild member data
	/// </summary>
	[ProtoContract]
	public class SetGuildDungeonCheckPointResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		[ProtoMember(20)]
		public GuildMemberDBEntity guildMemberData;

        [ProtoMember(30)]
        public GuildDBEntity guildData;

        [ProtoMember(40)]
        public List<ItemDBEntity> bonusItemList;

		[ProtoMember(50)]
        public GDPersonBonusExcelEntity nextBonus;

		[ProtoMember(60)]
        public int historyHigh;

		[ProtoMember(70)]
        public int newHigh;
		
		public override byte Code
		{
			get
			{
				return 98;
			}
		}
		
		private SetGuildDungeonCheckPointResponse()
		{
		}
		
		public SetGuildDungeonCheckPointResponse(GameOPResultCode resultCode,
                                                 GuildMemberDBEntity guildMemberData,
                                                 GuildDBEntity guildData,
												 List<ItemDBEntity> bonusItemList,
												 GDPersonBonusExcelEntity nextBonus,
												 int historyHigh,
												 int newHigh)
		{
			this.resultCode = resultCode;
			this.guildMemberData = guildMemberData;
            this.guildData = guildData;
			this.bonusItemList = bonusItemList;
			this.nextBonus = nextBonus;
			this.historyHigh = historyHigh;
			this.newHigh = newHigh;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			SetGuildDungeonCheckPointResponse res = new SetGuildDungeonCheckPointResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			SetGuildDungeonCheckPointResponse newRes = OperationBase.Deserialize<SetGuildDungeonCheckPointResponse>(str);
			
			if(newRes != null)
			{
				// Copies all seven members. As in the request, a member left out of this list
				// would arrive as its default even when the sender filled it in.
				this.resultCode = newRes.resultCode;
				this.guildMemberData = newRes.guildMemberData;
                this.guildData = newRes.guildData;
				this.bonusItemList = newRes.bonusItemList;
				this.nextBonus = newRes.nextBonus;
				this.historyHigh = newRes.historyHigh;
				this.newHigh = newRes.newHigh;
			}
		}
	}
}
