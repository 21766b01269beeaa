using System.Collections.Generic;
using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// A campaign stage fought together in a room: the heroes of every player in it and whether this
	/// client hosts the room.
	/// </summary>
	[ProtoContract]
	public class CoopFightData : NormalFightData
	{
		[ProtoMember(300)]
		public List<HeroDBEntity> heroList = new List<HeroDBEntity>();
		[ProtoMember(310)]
		public bool isHostClient;

		public CoopFightData()
		{
		}

		public CoopFightData(string id, List<HeroDBEntity> heroList, bool isHostClient) : base(id)
		{
			this.heroList = heroList;
			this.isHostClient = isHostClient;
		}
	}
}
