/*
 * A gacha entry wrapping one item definition, whose chance is taken from the item's itemChance.
 * Drawing returns that item with its quantity scaled, and the entry is unlocked when no stage is
 * required or the required normal stage is cleared.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class GachaEntryItem : GachaEntry
	{
		public GachaItemExcelEntity gachaItem = new GachaItemExcelEntity();

		public GachaEntryItem()
		{
			this.quantityMultiply = 1;
		}

		public GachaEntryItem(GachaItemExcelEntity gachaItem)
		{
			this.gachaItem = gachaItem;
			this.quantityMultiply = 1;
			this.chance = gachaItem.itemChance;
		}

		/// <summary>
		/// Sets specId to -1, which a parent pool copies into previousIdsFromRandomItem. The
		/// quantity is scaled on the object from gachaItem.clone(), not on gachaItem itself;
		/// itemQuantity 5 with multiply 6 gives 30.
		/// </summary>
		public override GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1)
		{
			this.specId = -1;
			GachaItemExcelEntity gachaItemExcelEntity = this.gachaItem.clone();
			gachaItemExcelEntity.itemQuantity *= multiply;
			return gachaItemExcelEntity;
		}

		public override List<GachaItemExcelEntity> getAllItems()
		{
			return new List<GachaItemExcelEntity>
			{
				this.gachaItem
			};
		}

		public override List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData)
		{
			if (this.isUnlock(playerData))
			{
				return new List<GachaItemExcelEntity>
				{
					this.gachaItem
				};
			}
			return new List<GachaItemExcelEntity>();
		}

		/// <summary>
		/// The stage id "0" means no requirement; otherwise the stage must exist and be cleared by
		/// the player, so an unknown stage id keeps the item locked.
		/// </summary>
		public override bool isUnlock(PlayerData playerData)
		{
			if (this.gachaItem.unlockNormalStage == "0")
			{
				return true;
			}
			CampaignStageExcelEntity dataByID = CampaignStageExcelManager.Instance.GetDataByID(this.gachaItem.unlockNormalStage);
			return dataByID != null && playerData.checkStageProgress(dataByID) == StageProgressState.cleared;
		}
	}
}
