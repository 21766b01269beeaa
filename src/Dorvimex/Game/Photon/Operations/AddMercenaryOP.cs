using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for AddMercenary.
	/// This packet consists of many data segments below.
	/// 
	/// - targetHeroId : target hero id
	/// </summary>
	[ProtoContract]
	public class AddMercenaryRequest : RequestBase {
		[ProtoMember(10)]
		public int targetHeroId;	
		
		public override byte Code
		{
			get
			{
				// Code 93 pairs this request with AddMercenaryResponse.
				return 93;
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
		private AddMercenaryRequest()
		{
		}
		
		public AddMercenaryRequest(int targetHeroId)
		{
			this.targetHeroId = targetHeroId;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			AddMercenaryRequest req = new AddMercenaryRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// On a null parse targetHeroId keeps its current value, 0 for a new instance.
		/// </summary>
		public override void Deserialize(string str)
		{
			AddMercenaryRequest newReq = OperationBase.Deserialize<AddMercenaryRequest>(str);

			if(newReq != null)
			{
				this.targetHeroId = newReq.targetHeroId;
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for AddMercenary.
	/// After receiving RequestPacket of AddMercenary at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - resultCode : result code for process
	/// - yourHero : my hero data
	/// </summary>
	[ProtoContract]
	public class AddMercenaryResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		[ProtoMember(20)]
        public HeroDBEntity yourHero;
		
		public override byte Code
		{
			get
			{
				// Must match AddMercenaryRequest.Code (93).
				return 93;
			}
		}
		
		private AddMercenaryResponse()
		{
		}
		
		public AddMercenaryResponse(GameOPResultCode resultCode, HeroDBEntity yourHero)
		{
			this.resultCode = resultCode;
			this.yourHero = yourHero;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			AddMercenaryResponse res = new AddMercenaryResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		/// <summary>
		/// yourHero is taken by reference and stays null when parsing fails.
		/// </summary>
		public override void Deserialize(string str)
		{
			AddMercenaryResponse newRes = OperationBase.Deserialize<AddMercenaryResponse>(str);
			
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.yourHero = newRes.yourHero;
			}
		}
	}
}
