using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for SetRivalHero.
	/// This packet consists of many data segments below.
	/// 
	/// - heroId : target hero id
	/// </summary>
	[ProtoContract]
	public class SetRivalHeroRequest : RequestBase {
		[ProtoMember(10)]
		public int heroId;	
		
		public override byte Code
		{
			get
			{
				// Code 134 pairs this request with SetRivalHeroResponse.
				return 134;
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
		private SetRivalHeroRequest()
		{
		}
		
		public SetRivalHeroRequest(int heroId)
		{
			this.heroId = heroId;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			SetRivalHeroRequest req = new SetRivalHeroRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// On a null parse heroId keeps its current value, 0 for a new instance.
		/// </summary>
		public override void Deserialize(string str)
		{
			SetRivalHeroRequest newReq = OperationBase.Deserialize<SetRivalHeroRequest>(str);

			if(newReq != null)
			{
				this.heroId = newReq.heroId;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for SetRivalHero.
	/// After receiving RequestPacket of SetRivalHero at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - resultCode : result code for process
	/// </summary>
	[ProtoContract]
	public class SetRivalHeroResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		/// <summary>
		/// newHeroKey is sent as field 20 though the summary above lists only resultCode.
		/// </summary>
		[ProtoMember(20)]
        public int newHeroKey;
		
		public override byte Code
		{
			get
			{
				// Must match SetRivalHeroRequest.Code (134).
				return 134;
			}
		}
		
		private SetRivalHeroResponse()
		{
		}
		
		public SetRivalHeroResponse(GameOPResultCode resultCode, int newHeroKey)
		{
			this.resultCode = resultCode;
			this.newHeroKey = newHeroKey;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			SetRivalHeroResponse res = new SetRivalHeroResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// Both fields are overwritten only when the string parses.
		/// </summary>
		public override void Deserialize(string str)
		{
			SetRivalHeroResponse newRes = OperationBase.Deserialize<SetRivalHeroResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
                this.newHeroKey = newRes.newHeroKey;
			}
		}
	}
}
