/*
 * Turns a hero attribute into display text by taking its template from the base class and
 * repeatedly expanding brace placeholders. Each round runs three steps in order: detail expansion,
 * localization, then the attribute's base and added values. There are at most ten rounds. A single
 * lazily created instance serves all callers.
 */
using System;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class HeroDisplayTextManager : DisplayTextManagerBase
	{
		#region static

		private static HeroDisplayTextManager _instance;

		private HeroDisplayTextManager()
		{

		}

		/// <summary>
		/// Creates the single instance on first access and returns that same object afterwards.
		/// </summary>
		public static HeroDisplayTextManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new HeroDisplayTextManager();
				}
				return _instance;
			}
		}

		#endregion

		public string getDisplayString(HeroSingleAttribute attr)
		{
			string outputStr = getAttributeDisplayString(attr.attributeType);
			int timeout = 0;
			bool goAgain = true;
			// A round repeats while any '{' remains, so placeholders that an earlier expansion
			// introduced also get expanded. The ten-round cap means text with a brace that never
			// resolves is returned partly expanded instead of looping forever.
			while (goAgain && timeout < 10)
			{
				goAgain = false;
				if (outputStr.Contains("{"))
				{
					outputStr = replaceAll(outputStr, attr);
					goAgain = true;
				}
				timeout++;
			}
			return outputStr;
		}

		private string replaceAll(string inputStr, HeroSingleAttribute attr)
		{
			inputStr = replayDisplayAttributeToDetails(inputStr);
			inputStr = replaceLocalizationStrings(inputStr);
			inputStr = replaceValueStrings(inputStr, attr);
			return inputStr;
		}



		private string replaceValueStrings(string inputStr, HeroSingleAttribute attr)
		{
			string outputStr = (string)inputStr.Clone();
			foreach (var entry in attrTypeBaseString)
			{
				// Only entries matching this attribute's type are substituted, with the base value
				// formatted with no decimals.
				if (entry.Value == attr.attributeType)
				{
					outputStr = outputStr.Replace(
						entry.Key, " " + attr.baseValue.ToString("0"));
				}
			}

			foreach (var entry in attrTypeAddString)
			{
				if (entry.Value == attr.attributeType)
				{
					// A zero added value removes the placeholder rather than showing ' +0'. For
					// example, base 12 with add 3 gives ' 12' and ' +3', while add 0 gives ' 12'
					// and nothing.
					if(attr.addValue != 0)
					{
						outputStr = outputStr.Replace(
							entry.Key, " +" + attr.addValue.ToString("0"));
					}
					else
					{
						outputStr = outputStr.Replace(entry.Key, string.Empty);
					}
				}
			}

			return outputStr;
		}

	}
}
