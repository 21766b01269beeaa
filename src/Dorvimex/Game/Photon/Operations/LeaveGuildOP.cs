/*
 * Defines the wire pair for operation code 92. Its request carries no data, and its response
 * returns a result code with a GuildContainer. CreateInstanceFromString creates a blank instance
 * through the private constructor, and Deserialize copies every field from the object
 * OperationBase parses. Defaults remain when that parse returns null.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for LeaveGuild.
	/// </summary>
	[ProtoContract]
	public class LeaveGuildRequest : RequestBase {

		public override byte Code
		{
			get
			{
				return 92;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private LeaveGuildRequest()
		{
		}
		
		public LeaveGuildRequest(int dummy)
		{
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			LeaveGuildRequest req = new LeaveGuildRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			LeaveGuildRequest newReq = OperationBase.Deserialize<LeaveGuildRequest>(str);

			if(newReq != null)
			{
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for LeaveGuild.
	/// </summary>
	[ProtoContract]
	public class LeaveGuildResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		/// <summary>
		/// Tag 20 holds the GuildContainer. After a null parse, or when the field is absent, the
		/// reference stays null, so readers should check it before use.
		/// </summary>
		[ProtoMember(20)]
		public GuildContainer guildContainer;
		
		public override byte Code
		{
			get
			{
				return 92;
			}
		}
		
		private LeaveGuildResponse()
		{
		}
		
		public LeaveGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			LeaveGuildResponse res = new LeaveGuildResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			LeaveGuildResponse newRes = OperationBase.Deserialize<LeaveGuildResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.guildContainer = newRes.guildContainer;
			}
		}
	}
}
