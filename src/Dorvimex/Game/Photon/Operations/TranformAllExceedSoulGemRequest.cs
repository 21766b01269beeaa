using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Turns every soul gem beyond what its hero can use into other goods. The int only gives the public constructor a signature; it is not read.
	/// </summary>
	[ProtoContract]
	public class TranformAllExceedSoulGemRequest : RequestBase
	{
		[ProtoMember(10)]
		public int dummy;

		private TranformAllExceedSoulGemRequest()
		{
		}

		public TranformAllExceedSoulGemRequest(int dummy)
		{
			this.dummy = dummy;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.TranformAllExceedSoulGemOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.TranformAllExceedSoulGem.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			TranformAllExceedSoulGemRequest instance = new TranformAllExceedSoulGemRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			TranformAllExceedSoulGemRequest value = OperationBase.Deserialize<TranformAllExceedSoulGemRequest>(str);
			if (value != null)
			{
				this.dummy = value.dummy;
			}
		}
	}
}
