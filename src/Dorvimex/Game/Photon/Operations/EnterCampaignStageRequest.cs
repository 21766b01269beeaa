// Dorvimex.Game.Photon.Operations.EnterCampaignStageRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type for entering a stage, carrying a stage id, a hero team, two integer keys and
	/// two flags under tags 10 and 30 through 70.
	/// </summary>
	[ProtoContract]
	public class EnterCampaignStageRequest : RequestBase
	{
		[ProtoMember(10)]
		public string id;

		/// <summary>
		/// No initializer, so this stays null unless the constructor or a deserialize sets it.
		/// </summary>
		[ProtoMember(30)]
		public HeroTeamDBEntity heroTeam;

		[ProtoMember(40)]
		public int raidBossKey;

		[ProtoMember(50)]
		public int friendPlayerKey;

		[ProtoMember(60)]
		public bool isCoop;

		[ProtoMember(70)]
		public bool isHostClient;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 33;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Resolves to "CampaignNormal", the name of that SubSystemType member.
				return SubSystemType.CampaignNormal.ToString();
			}
		}

		private EnterCampaignStageRequest()
		{
		}

		/// <summary>
		/// Parameter order differs from tag order: friendPlayerKey comes third and raidBossKey
		/// fourth, so new EnterCampaignStageRequest("s", team, 7, 3, false, false) stores
		/// friendPlayerKey 7 and raidBossKey 3.
		/// </summary>
		public EnterCampaignStageRequest(string _id, HeroTeamDBEntity heroTeam, int friendPlayerKey, int raidBossKey, bool isCoop, bool isHostClient)
		{
			// The _id argument lands in the field named id, which is written under tag 10.
			id = _id;
			this.heroTeam = heroTeam;
			this.raidBossKey = raidBossKey;
			this.friendPlayerKey = friendPlayerKey;
			this.isCoop = isCoop;
			this.isHostClient = isHostClient;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// A string that fails to deserialize yields an object with id and heroTeam null, both
			// keys 0 and both flags false.
			EnterCampaignStageRequest enterCampaignStageRequest = new EnterCampaignStageRequest();
			enterCampaignStageRequest.Deserialize(str);
			return enterCampaignStageRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// All six fields are copied over; heroTeam is assigned by reference from the temporary
			// object, not cloned.
			EnterCampaignStageRequest enterCampaignStageRequest = OperationBase.Deserialize<EnterCampaignStageRequest>(str);
			if (enterCampaignStageRequest != null)
			{
				id = enterCampaignStageRequest.id;
				heroTeam = enterCampaignStageRequest.heroTeam;
				raidBossKey = enterCampaignStageRequest.raidBossKey;
				friendPlayerKey = enterCampaignStageRequest.friendPlayerKey;
				isCoop = enterCampaignStageRequest.isCoop;
				isHostClient = enterCampaignStageRequest.isHostClient;
			}
		}
	}
}
