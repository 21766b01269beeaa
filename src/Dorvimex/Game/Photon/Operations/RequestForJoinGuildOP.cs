using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for RequestForJoinGuild.
	/// This packet consists of many data segments below.
	/// 
	/// - targetGuildKey : target guild key
	/// </summary>
	[ProtoContract]
	public class RequestForJoinGuildRequest : RequestBase {
		[ProtoMember(10)]
		public int targetGuildKey;	
		
		public override byte Code
		{
			get
			{
				// Code 85 is shared with RequestForJoinGuildResponse.
				return 85;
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
		/// Parameterless constructor used by CreateInstanceFromString.
		/// </summary>
		private RequestForJoinGuildRequest()
		{
		}
		
		public RequestForJoinGuildRequest(int targetGuildKey)
		{
			this.targetGuildKey = targetGuildKey;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			RequestForJoinGuildRequest req = new RequestForJoinGuildRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// On a null parse targetGuildKey keeps its current value, 0 for a new instance.
		/// </summary>
		public override void Deserialize(string str)
		{
			RequestForJoinGuildRequest newReq = OperationBase.Deserialize<RequestForJoinGuildRequest>(str);

			if(newReq != null)
			{
				this.targetGuildKey = newReq.targetGuildKey;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for RequestForJoinGuild.
	/// After receiving RequestPacket of RequestForJoinGuild at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - guildContainer : Container file for Guild windows -> include many data
	/// </summary>
	[ProtoContract]
	public class RequestForJoinGuildResponse : ResponseBase {
		/// <summary>
		/// resultCode is sent as field 10 even though the summary above lists only guildContainer.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		[ProtoMember(20)]
		public GuildContainer guildContainer;
		
		public override byte Code
		{
			get
			{
				// Must match RequestForJoinGuildRequest.Code (85).
				return 85;
			}
		}
		
		private RequestForJoinGuildResponse()
		{
		}
		
		public RequestForJoinGuildResponse(GameOPResultCode resultCode,
                                           GuildContainer guildContainer)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			RequestForJoinGuildResponse res = new RequestForJoinGuildResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// guildContainer is shared by reference with the parsed object, not copied.
		/// </summary>
		public override void Deserialize(string str)
		{
			RequestForJoinGuildResponse newRes = OperationBase.Deserialize<RequestForJoinGuildResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.guildContainer = newRes.guildContainer;
			}
		}
	}
}
