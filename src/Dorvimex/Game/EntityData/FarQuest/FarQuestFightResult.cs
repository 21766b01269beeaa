/*
 * An empty class with only a parameterless constructor and no fields or behavior.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.EntityData.FarQuest
{
	public class FarQuestFightResult
	{
		public FarQuestFightResult()
		{
		}
	}
}
