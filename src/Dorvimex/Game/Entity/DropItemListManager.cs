/*
 * An ID-keyed store of drop lists, using the inherited behaviour with string ids.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class DropItemListManager : DataWithIDManager<DropItemListEntity, string>
	{
		public DropItemListManager ()
		{
		}
	}
}
