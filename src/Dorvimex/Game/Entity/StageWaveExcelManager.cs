/*
 * An ID-keyed store of stage wave rows, using the inherited behaviour with integer ids.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class StageWaveExcelManager : DataWithIDManager<StageWaveExcelEntity,int>
	{
		public StageWaveExcelManager ()
		{
		}
	}
}
