/*
 * A gacha pool that draws from a list of child entries, which may be items or further pools, so a
 * draw recurses down the tree. Only unlocked children take part in the weighted draw, and the
 * pool's quantity multiplier is multiplied into the caller's at each level. After a draw,
 * previousIdsFromRandomItem holds the specId of the chosen child.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
	public class GachaEntryPool : GachaEntry
	{
		public List<GachaEntry> entryList = new List<GachaEntry>();
		/// <summary>
		/// specId holds the pool id.
		/// </summary>
		public GachaEntryPool(int poolId, float chance = 1f, int quantityMultiply = 1)
		{
			this.specId = poolId;
			this.chance = chance;
			this.quantityMultiply = quantityMultiply;
		}

		/// <summary>
		/// Builds cumulative weights over unlocked children and picks the first whose bound exceeds
		/// the roll. With chances 2, 3 and 5 the bounds are 2, 5 and 10, and a roll of 4.2 in [0,
		/// 10) picks the second child. The multiplier passed down is multiply times
		/// quantityMultiply, such as 3 times 2 giving 6.
		/// </summary>
		public override GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1)
		{
			// Reset so an empty pool or a draw that finds nothing leaves 0.
			this.previousIdsFromRandomItem = 0;
			if (this.entryList.Count == 0)
			{
				return null;
			}
			float totalChance = 0f;
			List<DorvimexTuple<float, GachaEntry>> list = new List<DorvimexTuple<float, GachaEntry>>();
			foreach (GachaEntry gachaEntry in this.entryList)
			{
				if (gachaEntry.isUnlock(playerData))
				{
					totalChance += gachaEntry.chance;
					list.Add(new DorvimexTuple<float, GachaEntry>(totalChance, gachaEntry));
				}
			}
			if (totalChance > 0f)
			{
				float roll = Convert.ToSingle(RandomGenerator.Instance.NextDouble() * totalChance);
				foreach (DorvimexTuple<float, GachaEntry> dorvimexTuple in list)
				{
					if (roll < dorvimexTuple.item1)
					{
						GachaItemExcelEntity randomItem = dorvimexTuple.item2.getRandomItem(playerData, multiply * this.quantityMultiply);
                        this.previousIdsFromRandomItem = dorvimexTuple.item2.specId;
						return randomItem;
					}
				}
			}
			else
			{
				// When no unlocked child has weight, any child is picked uniformly, locked ones
				// included.
				int index = RandomGenerator.Instance.Next(0, this.entryList.Count);
				GachaItemExcelEntity randomItem = this.entryList[index].getRandomItem(playerData, multiply * this.quantityMultiply);
                this.previousIdsFromRandomItem = this.entryList[index].specId;
				return randomItem;
			}
			// Reached only when no cumulative bound exceeded the roll.
			return null;
		}

		public override List<GachaItemExcelEntity> getAllItems()
		{
			List<GachaItemExcelEntity> list = new List<GachaItemExcelEntity>();
			foreach (GachaEntry gachaEntry in this.entryList)
			{
				list.AddRange(gachaEntry.getAllItems());
			}
			return list;
		}

		public override List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData)
		{
			List<GachaItemExcelEntity> list = new List<GachaItemExcelEntity>();
			foreach (GachaEntry gachaEntry in this.entryList)
			{
				if (gachaEntry.isUnlock(playerData))
				{
					list.AddRange(gachaEntry.getAllUnlockItems(playerData));
				}
			}
			return list;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the copy shares the same entryList.
		/// </summary>
		public GachaEntryPool clone()
		{
			return (GachaEntryPool)base.MemberwiseClone();
		}

		/// <summary>
		/// An empty pool counts as unlocked; otherwise it is unlocked as soon as any child is.
		/// </summary>
		public override bool isUnlock(PlayerData playerData)
		{
			if (this.entryList.Count == 0)
			{
				return true;
			}
			using (List<GachaEntry>.Enumerator enumerator = this.entryList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GachaEntry gachaEntry = enumerator.Current;
					if (gachaEntry.isUnlock(playerData))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
