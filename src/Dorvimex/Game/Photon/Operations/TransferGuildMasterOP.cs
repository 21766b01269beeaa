using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for TransferGuildMaster.
	/// This packet consists of many data segments below.
	/// 
	/// - targetPlayerKey : target player key
	/// </summary>
	[ProtoContract]
	public class TransferGuildMasterRequest : RequestBase {
		[ProtoMember(10)]
		public int targetPlayerKey;	
		
		public override byte Code
		{
			get
			{
				// Code 88 is shared with TransferGuildMasterResponse.
				return 88;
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
		private TransferGuildMasterRequest()
		{
		}
		
		public TransferGuildMasterRequest(int targetPlayerKey)
		{
			this.targetPlayerKey = targetPlayerKey;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			TransferGuildMasterRequest req = new TransferGuildMasterRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// On a null parse targetPlayerKey keeps its current value.
		/// </summary>
		public override void Deserialize(string str)
		{
			TransferGuildMasterRequest newReq = OperationBase.Deserialize<TransferGuildMasterRequest>(str);

			if(newReq != null)
			{
				this.targetPlayerKey = newReq.targetPlayerKey;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for TransferGuildMaster.
	/// After receiving RequestPacket of TransferGuildMaster at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	/// 
	/// - resultCode : result code for process
	/// - guildCotainer : Container file for Guild windows -> include many data
	/// </summary>
	[ProtoContract]
	public class TransferGuildMasterResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		/// <summary>
		/// The field name is spelled guildCotainer; the wire uses number 20, so renaming the field
		/// does not change the wire format.
		/// </summary>
		[ProtoMember(20)]
		public GuildContainer guildCotainer;
		
		public override byte Code
		{
			get
			{
				// Must match TransferGuildMasterRequest.Code (88).
				return 88;
			}
		}
		
		private TransferGuildMasterResponse()
		{
		}
		
		public TransferGuildMasterResponse(GameOPResultCode resultCode, GuildContainer guildCotainer)
		{
			this.resultCode = resultCode;
			this.guildCotainer = guildCotainer;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			TransferGuildMasterResponse res = new TransferGuildMasterResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// guildCotainer stays null when the reply fails to parse.
		/// </summary>
		public override void Deserialize(string str)
		{
			TransferGuildMasterResponse newRes = OperationBase.Deserialize<TransferGuildMasterResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.guildCotainer = newRes.guildCotainer;
			}
		}
	}
}
