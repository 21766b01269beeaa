/*
 * Expands attribute placeholder tokens in display-text templates into localized text, using lookup
 * tables of "{Name_Base}", "{Name_Add}" and "{Name_Display}" keys built from every AttributeType.
 * A template holding "{Attributes_Display}" becomes one display token per attribute. Each token
 * that matches a registered key exactly becomes a coloured text, base and add sequence. The lazily
 * loaded localization table then swaps in values for every key found in the string.
 */
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    using Dorvimex.SevenSouls.Utilities.Localization;
    using Dorvimex.Game.Utilities;

    public class DisplayTextManagerBase
    {
        private const string s_AttributeDisplayTextCategory = "AttributeDisplayTextCategory";

        protected Dictionary<string, string> _localizationTable;
        protected const int REPLACE_TEXT_ROUND = 10;
        protected Dictionary<string, AttributeType> attrTypeDisplayString = new Dictionary<string, AttributeType>();
        protected Dictionary<string, AttributeType> attrTypeBaseString = new Dictionary<string, AttributeType>();
        protected Dictionary<string, AttributeType> attrTypeAddString = new Dictionary<string, AttributeType>();

        /// <summary>
        /// Registers Base and Add keys for every enum value, but a Display key only for values
        /// below 100: an attribute numbered 5 gets all three keys, one numbered 150 gets only Base
        /// and Add.
        /// </summary>
        protected DisplayTextManagerBase()
        {
            foreach (AttributeType tempAttrType in System.Enum.GetValues(typeof(AttributeType)))
            {
                attrTypeBaseString.Add("{" + tempAttrType.ToString() + "_Base}", tempAttrType);
                attrTypeAddString.Add("{" + tempAttrType.ToString() + "_Add}", tempAttrType);

                if ((int)tempAttrType < 100)
                {
                    attrTypeDisplayString.Add("{" + tempAttrType.ToString() + "_Display}", tempAttrType);
                }
            }
        }

        /// <summary>
        /// Loaded from the attribute text category on first access and cached; a null result is
        /// fetched again on the next access.
        /// </summary>
        public Dictionary<string, string> localizationTable
        {
            get
            {
                if (this._localizationTable == null)
                {
                    this._localizationTable = Dorvimex.SevenSouls.Utilities.Localization.Localizer.getLocalizationInCategory(s_AttributeDisplayTextCategory);
                }
                return this._localizationTable;
            }
        }

        /// <summary>
        /// If the marker appears anywhere in the input, the rest of the input is dropped and one
        /// display token per attribute is returned in collection order, so an empty collection
        /// gives an empty list; otherwise the input comes back as the only element.
        /// </summary>
        protected List<string> replaceAttributeDisplayStrings(string inputStr, ICollection<AttributeType> attrTypes)
        {
            if (inputStr.Contains("{Attributes_Display}"))
            {
                var returnList = new List<string>();
                foreach (var attrType in attrTypes)
                {
                    returnList.Add(this.getAttributeDisplayString(attrType));
                }
                return returnList;
            }
            else
            {
                var returnList = new List<string>();
                returnList.Add(inputStr);
                return returnList;
            }
        }

        protected string getAttributeDisplayString(AttributeType attrType)
        {
            return "{" + attrType.ToString() + "_Display}";
        }

        /// <summary>
        /// Only a string that equals a registered display key is expanded; a token inside longer
        /// text is returned unchanged. For attribute X the result is three colour-wrapped tokens:
        /// X_Text, X_Base, X_Add.
        /// </summary>
        protected string replayDisplayAttributeToDetails(string inputStr)
        {
            string returnStr = (string)inputStr.Clone();

            if (this.attrTypeDisplayString.ContainsKey(returnStr))
            {
                var attrType = this.attrTypeDisplayString[returnStr];
                returnStr = "{Color1_Start}{" + attrType.ToString() + "_Text}{Color_End}" +
                    "{Color2_Start}{" + attrType.ToString() + "_Base}{Color_End}" +
                    "{Color3_Start}{" + attrType.ToString() + "_Add}{Color_End}";
            }
            return returnStr;
        }

        /// <summary>
        /// Keys are replaced in dictionary enumeration order, so a value inserted by one entry can
        /// itself be rewritten by a later key.
        /// </summary>
        protected string replaceLocalizationStrings(string inputStr)
        {
            string returnStr = (string)inputStr.Clone();

            foreach (var element in this.localizationTable)
            {
                returnStr = returnStr.Replace(element.Key, element.Value);
            }
            return returnStr;
        }
    }
}
