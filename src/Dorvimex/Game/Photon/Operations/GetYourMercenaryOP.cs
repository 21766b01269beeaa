/*
 * Defines the wire pair for operation code 96: a request with no data and a response carrying a
 * dictionary of HeroDBEntity values keyed by int. Each side is rebuilt from a string by
 * CreateInstanceFromString, which creates a blank instance and has Deserialize copy fields from
 * the object OperationBase parses.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for GetYourMercenary.
	/// </summary>
	[ProtoContract]
	public class GetYourMercenaryRequest : RequestBase {

		public override byte Code
		{
			get
			{
				return 96;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private GetYourMercenaryRequest()
		{
		}
		
		public GetYourMercenaryRequest(int dummy)
		{
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			GetYourMercenaryRequest req = new GetYourMercenaryRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			GetYourMercenaryRequest newReq = OperationBase.Deserialize<GetYourMercenaryRequest>(str);

			if(newReq != null)
			{
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for GetYourMercenary.
	/// After receiving RequestPacket of GetYourMercenary at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - yourHeroes : Your engaged heroes
	/// </summary>
	[ProtoContract]
	public class GetYourMercenaryResponse : ResponseBase {
		/// <summary>
		/// This is the response's only serialized member; tag 20 identifies it on the wire and must
		/// stay fixed for both ends.
		/// </summary>
		[ProtoMember(20)]
        public Dictionary<int, HeroDBEntity> yourHeroes;
		
		public override byte Code
		{
			get
			{
				return 96;
			}
		}
		
		private GetYourMercenaryResponse()
		{
		}
		
		public GetYourMercenaryResponse(Dictionary<int, HeroDBEntity> yourHeroes)
		{
			this.yourHeroes = yourHeroes;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetYourMercenaryResponse res = new GetYourMercenaryResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			GetYourMercenaryResponse newRes = OperationBase.Deserialize<GetYourMercenaryResponse>(str);
			
			// A null parse leaves yourHeroes null, so readers must handle a missing dictionary as
			// well as an empty one.
			if(newRes != null)
			{               
				this.yourHeroes = newRes.yourHeroes;
			}
		}
	}
}
