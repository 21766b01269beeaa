/*
 * Reports the return of a hero from the guild under ReturnMercenaryOperation: a result code, the
 * hero record as it now stands and the gold it earned.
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
	/// Reply to ReturnMercenaryRequest: the hero back from the guild and the gold it earned there.
	/// </summary>
	[ProtoContract]
	public class ReturnMercenaryResponse : ResponseBase
	{
		/// <summary>
		/// Named resultCode rather than result as in the other responses, so code that reads it
		/// must use this name.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode resultCode;

		/// <summary>
		/// Null on an instance from the private constructor until Deserialize assigns the decoded
		/// record by reference.
		/// </summary>
		[ProtoMember(20)]
		public HeroDBEntity yourHero;

		[ProtoMember(30)]
		public int totalGold;

		private ReturnMercenaryResponse()
		{
		}

		public ReturnMercenaryResponse(GameOPResultCode resultCode, HeroDBEntity yourHero, int totalGold)
		{
			this.resultCode = resultCode;
			this.yourHero = yourHero;
			this.totalGold = totalGold;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ReturnMercenaryOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ReturnMercenaryResponse instance = new ReturnMercenaryResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ReturnMercenaryResponse value = OperationBase.Deserialize<ReturnMercenaryResponse>(str);
			if (value != null)
			{
				// All three fields come from the decoded copy together, or none do when decoding
				// yields null.
				this.resultCode = value.resultCode;
				this.yourHero = value.yourHero;
				this.totalGold = value.totalGold;
			}
		}
	}
}
