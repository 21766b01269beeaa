using System.Collections.Generic;
using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// One team of heroes, so that a list of teams can travel through protobuf.
	/// </summary>
	[ProtoContract]
	public class ListOfHeroDBEntity
	{
		[ProtoMember(10)]
		public List<HeroDBEntity> heroes = new List<HeroDBEntity>();
	}
}
