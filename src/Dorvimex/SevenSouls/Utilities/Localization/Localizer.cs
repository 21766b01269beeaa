/*
 * Holds the per-language text table and a static lookup over it. LocalizationLanguage stores
 * category, ID and text for one language. Localizer keeps one such table, fetched from
 * LocalizationConverter on first use for the language in LanguageName. It answers lookups by
 * category and ID, giving empty results where nothing matches.
 */
using System.Collections.Generic;


namespace Dorvimex.SevenSouls.Utilities.Localization
{
    [ProtoBuf.ProtoContract]
    public class LocalizationLanguage
    {
        /// <summary>
        /// Category => ID => Entry
        /// ex. Localizations["F01"]["S1"]["CH"]=新價格
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public string LanguageName = string.Empty;

        [ProtoBuf.ProtoMember(10)]
        public Dictionary<string, LocalizationCategory> Categories = new Dictionary<string, LocalizationCategory>();

        [ProtoBuf.ProtoContract]
        public class LocalizationCategory
        {
            /// <summary>
            /// Dictionary[entryKey]
            /// Ex. 
            /// entryKey = "S1"
            /// entryValue = "新價格"
            /// </summary>
            [ProtoBuf.ProtoMember(10)]
            public Dictionary<string, string> Entries = new Dictionary<string, string>();
        }
    }

    public class Localizer
    {
        /// <summary>
        /// Set this to the wanted language before initializing; initialization then overwrites it
        /// with the name actually found, such as "zh" for "zh-Hant-TW".
        /// </summary>
        public static string LanguageName = string.Empty;

        private static volatile bool s_inited = false;

        private static LocalizationLanguage Localizations = new LocalizationLanguage();

        public static bool IsInitialized
        {
            get { return s_inited; }
        }

        private static void BinaryToData()
        {
            LocalizationConverter.Initialize();

            // May yield null when the converter has neither the language, its prefix nor English.
            Localizations = LocalizationConverter.GetLocalization(LanguageName, out LanguageName);
        }

        /// <summary>
        /// Resets only this table and flag. The converter's tables stay loaded, so the next
        /// Initialize can pick another language from them.
        /// </summary>
        public static void Clear()
        {
            s_inited = false;

            Localizations = new LocalizationLanguage();
        }

        public static void Initialize()
        {
            if (!s_inited)
            {
                s_inited = true;

                BinaryToData();
            }
        }

        public static void InitializeWithoutClearLocalizationConverter()
        {
            if (!s_inited)
            {
                s_inited = true;

                BinaryToData();
            }
        }

        public static string GetLocalization(string category, string id, bool isShowErrorLog = true)
        {
            // 如果本Localizer未初始化，先初始化
            Initialize();

            // A missing category or a missing ID both give an empty string rather than null.
            if (Localizations.Categories.ContainsKey(category))
            {
                if (Localizations.Categories[category].Entries.ContainsKey(id))
                {
                    return Localizations.Categories[category].Entries[id];
                }
                else
                {
                    if(isShowErrorLog)
                    {
                    }

                    return string.Empty;
                }
            }
            else
            {
                if (isShowErrorLog)
                {
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Collects every entry whose ID starts with id, in the dictionary's key order. An empty id
        /// matches all entries, and a missing category gives an empty list.
        /// </summary>
        public static List<string> GetLocalizationStartingWith(string category, string id)
        {
            // 如果本Localizer未初始化，先初始化
            Initialize();

            List<string> entries = new List<string>();

            if (Localizations.Categories.ContainsKey(category))
            {
                foreach (string key in Localizations.Categories[category].Entries.Keys)
                {
                    if (key.StartsWith(id))
                    {
                        entries.Add(Localizations.Categories[category].Entries[key]);
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// Does not initialize first. It returns the stored entry dictionary itself, so edits to it
        /// change the table; a missing category gives a new empty dictionary.
        /// </summary>
        public static Dictionary<string, string> getLocalizationInCategory(string category)
        {
            Dictionary<string, string> localized = new Dictionary<string, string>();
            if (Localizations.Categories.ContainsKey(category))
            {
                localized = Localizations.Categories[category].Entries;
            }
            return localized;
        }
    }
}
