/*
 * Returns an overall result plus, for each skill asked, the skill id, the levels asked and that
 * entry's own result, under RaiseSkillLevelOperation as in RaiseSkillLevelRequest.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Reply to RaiseSkillLevelRequest: for each skill id and levels asked, the result.
	/// </summary>
	[ProtoContract]
	public class RaiseSkillLevelResponse : ResponseBase
	{
		/// <summary>
		/// The outcome for the whole request, apart from the per-skill codes in resultTupleList.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Each triple repeats one requested pair with its own result; for example, a request pair
		/// (5, 2) comes back as (5, 2, code), where code is the result for that skill alone.
		/// </summary>
		[ProtoMember(20)]
		public List<DorvimexTuple<int, int, GameOPResultCode>> resultTupleList = new List<DorvimexTuple<int, int, GameOPResultCode>>();

		private RaiseSkillLevelResponse()
		{
		}

		public RaiseSkillLevelResponse(GameOPResultCode result, List<DorvimexTuple<int, int, GameOPResultCode>> resultTupleList)
		{
			this.result = result;
			this.resultTupleList = resultTupleList;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.RaiseSkillLevelOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			RaiseSkillLevelResponse instance = new RaiseSkillLevelResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			RaiseSkillLevelResponse value = OperationBase.Deserialize<RaiseSkillLevelResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				// The decoded list is assigned by reference, not copied.
				this.resultTupleList = value.resultTupleList;
			}
		}
	}
}
