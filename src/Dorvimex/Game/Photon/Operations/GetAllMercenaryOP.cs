/*
 * Defines the wire pair for operation code 95, which requests mercenaries and returns them grouped
 * by owner. A receiver rebuilds each side with CreateInstanceFromString, which makes a blank
 * instance through the private constructor and then calls Deserialize. Deserialize has
 * OperationBase parse the string into a temporary object and copies its fields across. The request
 * has no protobuf members, so only its code and its GuildPage level-constraint name set it apart.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for GetAllMercenary.
	/// </summary>
	[ProtoContract]
	public class GetAllMercenaryRequest : RequestBase {

		public override byte Code
		{
			get
			{
				return 95;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private GetAllMercenaryRequest()
		{
		}
		
		public GetAllMercenaryRequest(int dummy)
		{
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			GetAllMercenaryRequest req = new GetAllMercenaryRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			GetAllMercenaryRequest newReq = OperationBase.Deserialize<GetAllMercenaryRequest>(str);

			if(newReq != null)
			{
			}
			
		}
	}
	
	/// <summary>
	/// Response packet for GetAllMercenary.
	/// After receiving RequestPacket of GetAllMercenary at Game-Server, handler process this request and sends this response packet.
	/// This packet consists of many data segments below.
	///
	/// - mercenaryList : memcenary list
	/// </summary>
	[ProtoContract]
	public class GetAllMercenaryResponse : ResponseBase {
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
	
		/// <summary>
		/// Each PlayerPartialData key maps to a list of HeroDBEntity records; tag 20 identifies the
		/// field on the wire and must stay the same on both ends for it to be read.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<PlayerPartialData, List<HeroDBEntity>> mercenaryList;
		
		public override byte Code
		{
			get
			{
				return 95;
			}
		}
		
		private GetAllMercenaryResponse()
		{
		}
		
		public GetAllMercenaryResponse(GameOPResultCode resultCode, Dictionary<PlayerPartialData, List<HeroDBEntity>> mercenaryList)
		{
			this.resultCode = resultCode;
			this.mercenaryList = mercenaryList;
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetAllMercenaryResponse res = new GetAllMercenaryResponse();
			res.Deserialize(str);
			return res;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize<GetAllMercenaryResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			GetAllMercenaryResponse newRes = OperationBase.Deserialize<GetAllMercenaryResponse>(str);
			
			// On a null parse, resultCode keeps its enum default and mercenaryList stays null, so
			// readers must handle a missing dictionary as well as an empty one.
			if(newRes != null)
			{
				this.resultCode = newRes.resultCode;
				this.mercenaryList = newRes.mercenaryList;
			}
		}
	}
}
