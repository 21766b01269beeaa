/*
 * Returns the outcome of a summon under SummonHeroOperation as a result code and a hero id. Both
 * travel as protobuf fields, and Deserialize copies them from the decoded object together, so an
 * instance never mixes the result of one message with the id of another.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Reply to SummonHeroRequest.
	/// </summary>
	[ProtoContract]
	public class SummonHeroResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Tag 20 must stay the same on client and server for the id to decode.
		/// </summary>
		[ProtoMember(20)]
		public int heroId;

		private SummonHeroResponse()
		{
		}

		public SummonHeroResponse(GameOPResultCode result, int heroId)
		{
			this.result = result;
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SummonHeroOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			SummonHeroResponse instance = new SummonHeroResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SummonHeroResponse value = OperationBase.Deserialize<SummonHeroResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.heroId = value.heroId;
			}
		}
	}
}
