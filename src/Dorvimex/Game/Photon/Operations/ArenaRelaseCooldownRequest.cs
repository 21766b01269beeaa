/*
 * Requests the end of the arena cooldown. The sent message holds just one int field, and the
 * request is tied to the arena page's level constraint.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Pays to end the arena cooldown. The int only gives the public constructor a signature; it is not read.
	/// </summary>
	[ProtoContract]
	public class ArenaRelaseCooldownRequest : RequestBase
	{
		[ProtoMember(10)]
		public int dummy;

		private ArenaRelaseCooldownRequest()
		{
		}

		public ArenaRelaseCooldownRequest(int dummy)
		{
			this.dummy = dummy;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaRelaseCooldownOperation; }
		}

		/// <summary>
		/// The constraint is the enum member's name as text, here "ArenaPage".
		/// </summary>
		public override string levelConstraintName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		/// <summary>
		/// Makes an empty request through the private constructor, then lets Deserialize copy the
		/// parsed value into it.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str)
		{
			ArenaRelaseCooldownRequest instance = new ArenaRelaseCooldownRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Copies the parsed int over this one; a null parse leaves it unchanged.
		/// </summary>
		public override void Deserialize(string str)
		{
			ArenaRelaseCooldownRequest value = OperationBase.Deserialize<ArenaRelaseCooldownRequest>(str);
			if (value != null)
			{
				this.dummy = value.dummy;
			}
		}
	}
}
