/*
 * Builds an item's tooltip lines from its base display template. Each pass expands every line
 * still holding '{'. One template line may become several through attribute expansion, and each
 * result then goes through detail expansion, localization, base and enchant value substitution,
 * and item-specific lookups for names, hero soul gems, heroes and scrap targets. Passes repeat up
 * to ten times. Callers get either the list of lines or one newline-joined string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class ItemDisplayTextManager : DisplayTextManagerBase
	{
		#region static

		private static ItemDisplayTextManager _instance;

		protected ItemDisplayTextManager()
		{

		}


		public static ItemDisplayTextManager Instance 
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ItemDisplayTextManager();
				}
				return _instance;
			}
		}

		#endregion



		/// <summary>
		/// Works on a list because expansion can turn one line into several. Each pass rebuilds the
		/// list in order, keeping brace-free lines unchanged and putting each templated line's
		/// expansions in its place.
		/// </summary>
		public List<string> getDisplayStringList(ItemExcelEntity item, int enchantPoint)
		{
			var outputStringList = new List<string>();
			outputStringList.Add(item.getBaseDisplayText);

			int timeout = 0;
			bool goAgain = true;
			// The ten-pass cap returns partly expanded lines if some brace never resolves.
			while (goAgain && timeout < 10)
			{
				List<string> tempStrList = new List<string>();
				goAgain = false;
				foreach (var str in outputStringList)
				{
					if (str.Contains("{"))
					{
						goAgain = true;
						tempStrList.AddRange(replaceAll(str, item, enchantPoint));
					}
					else
					{
						tempStrList.Add(str);
					}
				}
				outputStringList = tempStrList;
				timeout++;
			}
			return outputStringList;
		}

		public string getAttributeName(Game.Utilities.AttributeType attrType)
		{
			// Builds a '{Type_Text}' key and localizes it. If the text comes back unchanged, no
			// translation was found, so the enum name itself is returned.
			string inputStr = "{" + attrType.ToString() + "_Text}";
			string replacedStr = replaceLocalizationStrings(inputStr);
			if (inputStr == replacedStr)
			{
				return attrType.ToString();
			}
			else
			{
				return replacedStr;
			}
		}

		public string combineDisplayStringList(List<string> inputList)
		{
			string outputStr = string.Empty;
			foreach (var str in inputList)
			{
				// Every line, including the last, ends in a newline, and an empty list yields an
				// empty string.
				outputStr = outputStr + str + "\n";
			}
			return outputStr;
		}

		public string getDislayString(ItemExcelEntity item, int enchantPoint)
		{
			List<string> outputList = getDisplayStringList(item, enchantPoint);
			return combineDisplayStringList(outputList);
		}


		
		/// <summary>
		/// Replaces the attribute display strings.
		/// </summary>
		/// <returns>A list containing the string(s) after being processed.</returns>
		/// <param name="item">Item.</param>
		private List<string> replaceAll(string inputStr, ItemExcelEntity item, int enchantPoint)
		{
			List<string> outputStrList = new List<string>();
			// Attribute expansion is given the item's attribute types and may return several
			// strings. Each of them then passes through the remaining four steps in this fixed
			// order.
			outputStrList = replaceAttributeDisplayStrings(inputStr, item.itemAttributes.Keys);
			for (int i = 0; i < outputStrList.Count; i++)
			{
				outputStrList[i] = replayDisplayAttributeToDetails(outputStrList[i]);
				outputStrList[i] = replaceLocalizationStrings(outputStrList[i]);
				outputStrList[i] = replaceValueStrings(outputStrList[i], item, enchantPoint);
				outputStrList[i] = replaceSpecificStrings(outputStrList[i], item, enchantPoint);
			}
			return outputStrList;
		}

		private string replaceValueStrings(string inputStr, ItemExcelEntity item, int enchantPoint)
		{
			string outputStr = (string)inputStr.Clone();
			foreach (var entry in attrTypeBaseString)
			{
				// Every base placeholder is replaced, so an attribute the item lacks shows ' +0'
				// instead of being removed.
				int value = 0;
				if (item.itemAttributes.ContainsKey(entry.Value))
				{
					value = item.itemAttributes[entry.Value].baseValue;

				}
				outputStr = outputStr.Replace(
					entry.Key, 
					" +" + value.ToString());
			}

			// Enchant
			int enchantLevel = 0;
			{
				// A temporary record carrying the item id and enchant points is used only to read
				// the enchant level. Without level data the level stays 0, which makes every
				// enchant bonus zero.
				ItemDBEntity tempDBEntity = new ItemDBEntity();
				tempDBEntity.itemId = item.id;
				tempDBEntity.enchantValue = enchantPoint;
				if (tempDBEntity.enchantLevelData != null)
				{
					enchantLevel = tempDBEntity.enchantLevelData.level;
				}
			}

			foreach (var entry in attrTypeAddString)
			{
				int value = 0;
				if (item.itemAttributes.ContainsKey(entry.Value))
				{
					// The added value is the per-level increase times the enchant level, so an
					// increase of 5 at level 3 shows ' +15', and zero removes the placeholder. Add
					// placeholders for attributes the item lacks are left in place.
					value = item.itemAttributes[entry.Value].increaseValue * enchantLevel;
					if (value == 0)
					{
						outputStr = outputStr.Replace(entry.Key, string.Empty);
					}
					else
					{
						outputStr = outputStr.Replace(entry.Key, " +" + value.ToString());
					}
				}
			}

			return outputStr;
		}

		private string replaceSpecificStrings(string inputStr, ItemExcelEntity item, int enchantPoint)
		{
			string outputStr = (string)inputStr.Clone();
			// Each lookup below is wrapped so that any exception, such as a missing attribute key
			// or missing data, blanks the placeholder instead of propagating.
			if (outputStr.Contains("{ItemName}"))
			{
				try
				{
					outputStr = outputStr.Replace("{ItemName}", item.getName);
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{ItemName}", string.Empty);
				}
			}

			if (outputStr.Contains("{ItemHeroSoulGem_Count}"))
			{
				try
				{
					var attr = item.itemAttributes[AttributeType.ItemHeroSoulGem];

					// Get Hero Star
					HeroDBEntity heroDBEntity = new HeroDBEntity();
					// The soul gem attribute's base value is a hero id. The count shown is that
					// hero's summon price at its starting star.
					heroDBEntity.heroId = attr.baseValue;
					int starLevel = heroDBEntity.heroExcelEntity.startingStar;
					heroDBEntity.star = starLevel;
					int count = heroDBEntity.starPriceEntity.summonPrice;

					outputStr = outputStr.Replace("{ItemHeroSoulGem_Count}", count.ToString());
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{ItemHeroSoulGem_Count}", string.Empty);
				}
			}

			if (outputStr.Contains("{ItemHeroSoulGem_HeroName}"))
			{
				try
				{
					var attr = item.itemAttributes[AttributeType.ItemHeroSoulGem];

					// Get Hero Name
					HeroDBEntity heroDBEntity = new HeroDBEntity();
					// The hero name is read from the hero data for the id stored in the soul gem
					// attribute.
					heroDBEntity.heroId = attr.baseValue;
					string heroName = heroDBEntity.heroExcelEntity.getName;

					outputStr = outputStr.Replace("{ItemHeroSoulGem_HeroName}", heroName);
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{ItemHeroSoulGem_HeroName}", string.Empty);
				}
			}

			if (outputStr.Contains("{HeroName}"))
			{
				try
				{
					// Uses the hero attribute rather than the soul gem attribute, but resolves the
					// name the same way.
					var attr = item.itemAttributes[AttributeType.ItemHero];

					// Get Hero Name
					HeroDBEntity heroDBEntity = new HeroDBEntity();
					heroDBEntity.heroId = attr.baseValue;
					string heroName = heroDBEntity.heroExcelEntity.getName;

					outputStr = outputStr.Replace("{HeroName}", heroName);
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{HeroName}", string.Empty);
				}
			}

			if (outputStr.Contains("{ScrapTarget_Count}"))
			{
				try
				{
					var attr = item.itemAttributes[AttributeType.ScrapTarget];
					
					ItemDBEntity itemDBEntity = new ItemDBEntity();
					itemDBEntity.itemId = attr.baseValue;
					// The scrap target's base value is another item id. The number shown is how
					// many of this item that target's combine materials require, looked up by this
					// item's id.
					int needed = itemDBEntity.excelData.combineMaterials[item.id];

					outputStr = outputStr.Replace("{ScrapTarget_Count}", needed.ToString());
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{ScrapTarget_Count}", string.Empty);
				}
			}

			if (outputStr.Contains("{ScrapTarget_ItemName}"))
			{
				try
				{
					var attr = item.itemAttributes[AttributeType.ScrapTarget];

					ItemDBEntity itemDBEntity = new ItemDBEntity();
					itemDBEntity.itemId = attr.baseValue;
					// The name comes from the scrap target's own item data, not from this item.
					string itemName = itemDBEntity.excelData.getName;

					outputStr = outputStr.Replace("{ScrapTarget_ItemName}", itemName);
				}
				catch (Exception)
				{
					outputStr = outputStr.Replace("{ScrapTarget_ItemName}", string.Empty);
				}
			}

			return outputStr;
		}
	}
}
