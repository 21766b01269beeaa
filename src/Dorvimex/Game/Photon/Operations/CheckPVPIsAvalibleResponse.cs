// Dorvimex.Game.Photon.Operations.CheckPVPIsAvalibleResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type carrying a result value (tag 10) and an integer experience figure (tag 20),
	/// sent under operation code 77.
	/// </summary>
	[ProtoContract]
	public class CheckPVPIsAvalibleResponse : ResponseBase
	{
		/// <summary>
		/// Without a successful deserialize or the public constructor, this holds the default value
		/// of GameOPResultCode.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		[ProtoMember(20)]
		public int currentExp;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 77;
			}
		}

		/// <summary>
		/// Private, so outside code must supply both values through the public constructor;
		/// CreateInstanceFromString still uses this one.
		/// </summary>
		private CheckPVPIsAvalibleResponse()
		{
		}

		/// <summary>
		/// No range check happens here, so a negative currentExp is stored as given.
		/// </summary>
		public CheckPVPIsAvalibleResponse(GameOPResultCode result, int currentExp)
		{
			this.result = result;
			this.currentExp = currentExp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// When the string does not deserialize, the result is a default object with currentExp
			// 0 rather than null.
			CheckPVPIsAvalibleResponse checkPVPIsAvalibleResponse = new CheckPVPIsAvalibleResponse();
			checkPVPIsAvalibleResponse.Deserialize(str);
			return checkPVPIsAvalibleResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// On a null result neither field is overwritten.
			CheckPVPIsAvalibleResponse checkPVPIsAvalibleResponse = OperationBase.Deserialize<CheckPVPIsAvalibleResponse>(str);
			if (checkPVPIsAvalibleResponse != null)
			{
				result = checkPVPIsAvalibleResponse.result;
				currentExp = checkPVPIsAvalibleResponse.currentExp;
			}
		}
	}
}
