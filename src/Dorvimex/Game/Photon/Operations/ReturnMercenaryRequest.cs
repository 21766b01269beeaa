/*
 * Defines the request for operation code 94, which sends one hero id. CreateInstanceFromString
 * builds a blank request, and Deserialize copies targetHeroId from the object OperationBase
 * parses, so a null parse leaves the id at 0.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations {
	/// <summary>
	/// Request packet for ReturnMercenary.
	/// This packet consists of many data segments below.
	/// 
	/// - targetHeroId : target hero id
	/// </summary>
	[ProtoContract]
	public class ReturnMercenaryRequest : RequestBase {
		/// <summary>
		/// Tag 10 must stay fixed. A sender and a receiver using different tags would read the id
		/// as absent, that is, as 0.
		/// </summary>
		[ProtoMember(10)]
		public int targetHeroId;	
		
		public override byte Code
		{
			get
			{
				return 94;
			}
		}
		
		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.GuildPage.ToString();
			}
		}

		private ReturnMercenaryRequest()
		{
		}
		
		public ReturnMercenaryRequest(int targetHeroId)
		{
			this.targetHeroId = targetHeroId;
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			ReturnMercenaryRequest req = new ReturnMercenaryRequest();
			req.Deserialize(str);
			return req;
		}
		
		public override string Serialize()
        { 
            return OperationBase.Serialize(this);
        }
		
		public override void Deserialize(string str)
		{
			ReturnMercenaryRequest newReq = OperationBase.Deserialize<ReturnMercenaryRequest>(str);

			if(newReq != null)
			{
				this.targetHeroId = newReq.targetHeroId;
			}
			
		}
	}
}
