/*
 * Defines an event, not a response, that carries one integer, MinusResult. It reuses
 * SampleOperation as its Code, the same code as SampleRequest and SampleResponse. It derives from
 * EventBase, so CreateInstanceFromString returns an EventBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class SampleEvent : EventBase
	{
		#region Variables
		[ProtoMember(10)]
		public int MinusResult;
		private SampleEvent()
		{
		}
		public SampleEvent(int minusResult)
		{
			this.MinusResult = minusResult;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SampleOperation; }
		}
		#endregion

		public override EventBase CreateInstanceFromString(string str)
		{
			var instance = new SampleEvent();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// On a null parse, MinusResult stays 0.
			SampleEvent value = OperationBase.Deserialize<SampleEvent>(str);
			if (value != null)
			{
				this.MinusResult = value.MinusResult;
			}
		}
	}
}
