/*
 * Asks to raise several skills of one hero in a single request, under the HeroSkill constraint.
 * The hero id goes under tag 10 and a list of skill-and-level pairs under tag 20.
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
	/// Raises skills of a hero: each pair is a skill id and the number of levels to add.
	/// </summary>
	[ProtoContract]
	public class RaiseSkillLevelRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		/// <summary>
		/// Each tuple is a skill id and the number of levels to add; for example, the pair (5, 2)
		/// asks for skill 5 to go up two levels. Because this is a List, the same skill id may
		/// appear in more than one pair.
		/// </summary>
		[ProtoMember(20)]
		public List<DorvimexTuple<int, int>> skillLevelUpList = new List<DorvimexTuple<int, int>>();

		private RaiseSkillLevelRequest()
		{
		}

		public RaiseSkillLevelRequest(int heroId, List<DorvimexTuple<int, int>> skillLevelUpList)
		{
			this.heroId = heroId;
			// Keeps the caller's list itself rather than a copy.
			this.skillLevelUpList = skillLevelUpList;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.RaiseSkillLevelOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroSkill.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			RaiseSkillLevelRequest instance = new RaiseSkillLevelRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			RaiseSkillLevelRequest value = OperationBase.Deserialize<RaiseSkillLevelRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
				// The decoded list replaces the current one by reference, together with heroId.
				this.skillLevelUpList = value.skillLevelUpList;
			}
		}
	}
}
