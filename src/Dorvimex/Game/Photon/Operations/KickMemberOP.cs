using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for KickMember.
	/// This packet consists of many data segments below.
	/// 
	/// - targetPlayerKey : target player key
	/// </summary>
	[ProtoContract]
	public class KickMemberRequest : RequestBase {
		[ProtoMember(10)]
		public int targetPlayerKey;	
		
		/// <summary>
		/// Code 91 is shared with KickMemberResponse; keep the pair in step.
		/// </summary>
		public override byte Code
		{
			get
			{
				return 91;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		/// <summary>
		/// Parameterless constructor for CreateInstanceFromString, which fills the key through
		/// Deserialize.
		/// </summary>
		private KickMemberRequest()
		{
		}
		
		public KickMemberRequest(int targetPlayerKey)
		{
			this.targetPlayerKey = targetPlayerKey;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			KickMemberRequest req = new KickMemberRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// When parsing yields null, targetPlayerKey keeps its current value, which is 0 on an
		/// instance from CreateInstanceFromString.
		/// </summary>
		public override void Deserialize(string str)
		{
			KickMemberRequest newReq = OperationBase.Deserialize<KickMemberRequest>(str);

			if(newReq != null)
			{
				this.targetPlayerKey = newReq.targetPlayerKey;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for KickMember.
	/// After receiving RequestPacket of KickMember at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	/// 
	/// - resultCode : result code for process
	/// - guildMemberData : native guild member data
	/// </summary>
	[ProtoContract]
	public class KickMemberResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		[ProtoMember(20)]
		public GuildMemberDBEntity guildMemberData;
		
		public override byte Code
		{
			get
			{
				// Must match KickMemberRequest.Code (91).
				return 91;
			}
		}
		
		private KickMemberResponse()
		{
		}
		
		public KickMemberResponse(GameOPResultCode resultCode, GuildMemberDBEntity guildMemberData)
		{
			this.resultCode = resultCode;
			this.guildMemberData = guildMemberData;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			KickMemberResponse res = new KickMemberResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// guildMemberData is taken by reference from the parsed object, and stays null when
		/// nothing parsed.
		/// </summary>
		public override void Deserialize(string str)
		{
			KickMemberResponse newRes = OperationBase.Deserialize<KickMemberResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.guildMemberData = newRes.guildMemberData;
			}
		}
	}
}
