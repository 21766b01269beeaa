using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for GuildMailAll.
	/// This packet consists of many data segments below.
	/// 
	/// - title : mail title
	/// - content : mail content
	/// </summary>
	[ProtoContract]
	public class GuildMailAllRequest : RequestBase {
		/// <summary>
		/// Protobuf field numbers identify members on the wire, so changing 10 or 20 breaks
		/// exchange with a peer built on the old numbering.
		/// </summary>
		[ProtoMember(10)]
		public string title = string.Empty;

		[ProtoMember(20)]
		public string content = string.Empty;
		
		public override byte Code
		{
			get
			{
				// The request and its response share code 84; both must change together so the
				// reply matches its request.
				return 84;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				// The GuildPage sub-system name is returned for the level constraint check on this
				// request.
				return SubSystemType.GuildPage.ToString();
			}
		}

		/// <summary>
		/// Parameterless constructor used by CreateInstanceFromString before Deserialize fills the
		/// fields.
		/// </summary>
		private GuildMailAllRequest()
		{
		}
		
		public GuildMailAllRequest(string title, string content)
		{
			this.title = title;
			this.content = content;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			GuildMailAllRequest req = new GuildMailAllRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// Fields are copied only when parsing returns non-null, so a bad string leaves the current
		/// values untouched.
		/// </summary>
		public override void Deserialize(string str)
		{
			GuildMailAllRequest newReq = OperationBase.Deserialize<GuildMailAllRequest>(str);

			if(newReq != null)
			{
				this.title = newReq.title;
				this.content = newReq.content;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for GuildMailAll.
	/// After receiving RequestPacket of GuildMailAll at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - resultCode : result code for send result
	/// - memberEffect : guild member who receive mail
	/// </summary>
	[ProtoContract]
	public class GuildMailAllResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
		
		[ProtoMember(20)]
		public int memberEffect;

		
		/// <summary>
		/// Must stay equal to GuildMailAllRequest.Code (84) so the reply pairs with its request.
		/// </summary>
		public override byte Code
		{
			get
			{
				return 84;
			}
		}
				
		private GuildMailAllResponse()
		{
		}
		
		public GuildMailAllResponse(GameOPResultCode resultCode, int memberEffect)
		{
			this.resultCode = resultCode;
			this.memberEffect = memberEffect;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GuildMailAllResponse res = new GuildMailAllResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// On a failed parse the fields keep their prior values; for a fresh instance that means
		/// default resultCode and memberEffect 0.
		/// </summary>
		public override void Deserialize(string str)
		{
			GuildMailAllResponse newRes = OperationBase.Deserialize<GuildMailAllResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.memberEffect = newRes.memberEffect;
			}
		}
	}
}
