using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// One hero's state in a fight: life and mana in percent, and the damage and healing it has done.
	/// </summary>
	[ProtoContract]
	public class SingleHeroFightData
	{
		[ProtoMember(10)]
		public int heroId;
		[ProtoMember(20)]
		public float lifePercentage;
		[ProtoMember(30)]
		public float manaPercentage;
		[ProtoMember(40)]
		public long damageAmount;
		[ProtoMember(50)]
		public long healAmount;
		/// <summary>
		/// The hero was brought along from a friend as mercenary.
		/// </summary>
		[ProtoMember(60)]
		public bool isFriendCharater;

		public SingleHeroFightData()
		{
		}

		/// <summary>
		/// A hero that enters the fight at full life and no mana.
		/// </summary>
		public SingleHeroFightData(int heroId) : this(heroId, 100f, 0f)
		{
		}

		public SingleHeroFightData(int heroId, float lifePercentage, float manaPercentage)
		{
			this.heroId = heroId;
			this.lifePercentage = lifePercentage;
			this.manaPercentage = manaPercentage;
		}
	}
}
