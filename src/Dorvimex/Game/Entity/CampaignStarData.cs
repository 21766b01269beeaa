/*
 * A serializable star rule for a stage: a rule type with string parameters, whose text
 * BattleStarManager produces on every read of getDisplayString.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class CampaignStarData {
		[ProtoMember(10)]
		public CampaignStarRuleType ruleType;

		[ProtoMember(20)]
		public List<string> requiementParams = new List<string>();

		public string getDisplayString {
			get {
				return BattleStarManager.Instance.getDisplayText (this);
			}
		}
	}
}
