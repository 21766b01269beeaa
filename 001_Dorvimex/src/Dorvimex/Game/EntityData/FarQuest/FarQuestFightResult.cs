using Dorvimex.Core.Data;
using Dorvimex.Network.ExternalInterface.DataType;
using Dorvimex.Network.ExternalInterface.Support;
using ProtoBuf;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.EntityData.FarQuest
{
	/// <summary>
	/// Holds no data.
	/// </summary>
	public class FarQuestFightResult
	{
		public FarQuestFightResult()
		{
		}
	}
}
