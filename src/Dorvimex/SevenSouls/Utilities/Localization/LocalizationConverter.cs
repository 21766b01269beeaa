/*
 * Builds per-language text tables from CSV files and moves them to and from binary files, keeping
 * them in one shared Instance. CSVToBinary reads every file in CSVFiles into Localizations, keyed
 * by language, category and ID. It then writes one protobuf file per language, wrapped in Base64
 * if CryptOption says so. At run time a binary handed in through DataStream or abosrbOneLang is
 * decoded back into Localizations. GetLocalization picks a table by exact name, then by the part
 * before the first hyphen, then English.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

using System.Security.Cryptography;

using Dorvimex.Core.Libraries.CSV;

using ProtoBuf;
using Dorvimex.Core.Libraries;


namespace Dorvimex.SevenSouls.Utilities.Localization
{
    // CSV 轉換分兩部份處理
    // 1. CSV轉換成LocalizationConverter.Localizations後就可直接使用
    // 2. 也可以轉換為Binary存檔，再轉換成LocalizationConverter.Localizations使用
    [ProtoContract]
    public class LocalizationConverter
    {
        // languageName => LocalizationLanguage
        [ProtoMember(10)]
        public Dictionary<string, LocalizationLanguage> Localizations = new Dictionary<string, LocalizationLanguage>();

        // cache all languages in .csv
        [ProtoMember(20)]
        public HashSet<string> Languages = new HashSet<string>();

        private LocalizationConverter() { }

        public const string DEAFAULT_LOCALIZATON_LANGUAGE = "en";

        ////////////////////////////////////////////////////////////////////////
        //  CSV 轉換成 LocalizationConverter.Localizations 
        ////////////////////////////////////////////////////////////////////////

        private readonly static CSVConverter.CryptOption CryptOption = CSVConverter.DefaultCryption;

        /// <summary>
        /// Must hold the CSV file names before CSVToBinary runs, because CSVToData iterates it
        /// directly.
        /// </summary>
        public static List<string> CSVFiles = null;

        /// <summary>
        /// A binary language table to load on the next Initialize; it is read once, closed and set
        /// back to null.
        /// </summary>
        public static Stream DataStream = null;
        
        public static LocalizationConverter Instance = new LocalizationConverter();

        /// <summary>
        /// Every header other than Category and ID counts as a language column. Given
        /// buildLanguages, columns not in it are dropped and the kept ones are recorded in
        /// Languages. With null, every column is kept but Languages is not updated.
        /// </summary>
        private static void CSVToData(List<string> buildLanguages)
        {
            foreach (var fileName in CSVFiles)
            {
                CSVFile file = CSVManager.Instance.OpenFile(fileName);
                List<string> fileHeaders = file.Headers;
                fileHeaders.Remove("Category");
                fileHeaders.Remove("ID");
                if (buildLanguages != null)
                {
                    // Iterates a copy because entries are removed from fileHeaders inside the
                    // loop.
                    foreach (string lang in new List<string>(fileHeaders))
                    {
                        if (!buildLanguages.Contains(lang))
                        {
                            fileHeaders.Remove(lang);
                        }
                        else 
                        {
                            // record language information
                            Instance.Languages.Add(lang);
                        }
                    }
                }

                foreach (string lang in fileHeaders)
                {
                    // construct a new localization language if haven't exist.
                    if (!Instance.Localizations.ContainsKey(lang))
                    {
                        LocalizationLanguage language = new LocalizationLanguage();
                        language.LanguageName = lang;
                        Instance.Localizations.Add(lang, language);
                    }
                }

                // Each row is written into every kept language, and a row whose Category or ID is
                // empty is skipped. A repeated category and ID, within one file or across files,
                // keeps the value read last.
                for (int i = 0; i < file.Rows; i++)
                {
                    foreach (string lang in fileHeaders)
                    {
                        /// indicate it is category name
                        string category = file.GetGrid(i, "Category");

                        if (category != string.Empty)
                        {
                            if (!Instance.Localizations[lang].Categories.ContainsKey(category))
                            {
                                LocalizationLanguage.LocalizationCategory localizationCategory = new LocalizationLanguage.LocalizationCategory();
                                Instance.Localizations[lang].Categories.Add(category, localizationCategory);
                            }

                            //Insert the entry
                            string key = file.GetGrid(i, "ID");
                            if (key != string.Empty)
                            {
                                Instance.Localizations[lang].Categories[category].Entries[key] = file.GetGrid(i, lang);
                            }
                        }
                    }
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////
        //  LocalizationConverter.Localizations 轉存為Binary， abosrbOneLang轉存為 LocalizationConverter.Localizations
        ////////////////////////////////////////////////////////////////////////

        private static void DataToBinary(string targetFileName)
        {
            // Writes one file per language. targetFileName is a format string whose {0} becomes
            // the language key, so "loc_{0}.bin" with key "en" gives "loc_en.bin".
            foreach (KeyValuePair<string, LocalizationLanguage> localization in Instance.Localizations)
            {
                string fileName = string.Format(targetFileName, localization.Key);

                FileStream stream = File.OpenWrite(fileName);

                if (stream.CanWrite)
                {
                    Stream cryptoStream = stream;


                    switch (CryptOption)
                    {
                        case CSVConverter.CryptOption.Base64:
                            ToBase64Transform base64Transform = new ToBase64Transform();
                            cryptoStream = new CryptoStream(cryptoStream, base64Transform, CryptoStreamMode.Write);
                            break;
                        case CSVConverter.CryptOption.No:
                            break;
                    }


                    ProtoBuf.Serializer.Serialize(cryptoStream, localization.Value);
                    // File.OpenWrite keeps an existing file's length, so this cuts off any bytes
                    // left over from a longer earlier file.
                    stream.SetLength(stream.Position);
                    // Closing the crypto stream writes its last Base64 block; the file stream is
                    // closed after it.
                    cryptoStream.Close();
                    stream.Close();
                }
                else
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Loads one language binary from stream; the language name stored inside the data decides
        /// where it goes.
        /// </summary>
        public static void abosrbOneLang(string lang, Stream stream)
        {
            BinaryToData(lang, stream);
        }

        private static void BinaryToData(string lang, Stream stream)
        {
            // With Base64, the stream is decoded as it is read, before protobuf-net sees it.
            Stream cryptoStream = stream;

            switch (CryptOption)
            {
                case CSVConverter.CryptOption.Base64:
                    FromBase64Transform formBase64Transform = new FromBase64Transform();
                    cryptoStream = new CryptoStream(stream, formBase64Transform, CryptoStreamMode.Read);
                    break;
                case CSVConverter.CryptOption.No:
                    break;
            }

            try
            {
                // A table for a language that is already present replaces the old one, and its
                // name is added to Languages.
                LocalizationLanguage localization = Serializer.Deserialize<LocalizationLanguage>(cryptoStream);

                // 記錄有多少種 Language (ex. cn, tw, en, ...etc)
                if (Instance.Languages.Contains(localization.LanguageName))
                {
                    Instance.Languages.Remove(localization.LanguageName);
                }
                Instance.Languages.Add(localization.LanguageName);


                if (Instance.Localizations.ContainsKey(localization.LanguageName))
                {
                    Instance.Localizations.Remove(localization.LanguageName);
                }
                Instance.Localizations.Add(localization.LanguageName, localization);

            }
            catch (ProtoException)
            {
            }


            // Data that protobuf-net rejects is skipped and leaves the tables unchanged. In either
            // case the stream is closed here, including the caller's stream.
            cryptoStream.Close();
        }

        /// <summary>
        /// Runs the build path in order: CSV into the shared tables, then those tables out to
        /// files. Tables already held in Instance are written too.
        /// </summary>
        public static void CSVToBinary(string targetFileName, List<string> buildLanguages)
        {
            CSVToData(buildLanguages);
            DataToBinary(targetFileName);
        }

        ////////////////////////////////////////////////////////////////////////
        //  Here we have the initialization stage for run-time lookup
        ////////////////////////////////////////////////////////////////////////

        private static volatile bool s_inited = false;

        /// <summary>
        /// The flag is set before the stream is read, so later calls do nothing until Clear resets
        /// it.
        /// </summary>
        public static void Initialize()
        {
            if (!s_inited)
            {
                s_inited = true;
                // A language binary handed over in DataStream is read once.
                if (DataStream != null)
                {
                    // Passing null as the language works because BinaryToData takes the name from
                    // the decoded data.
                    BinaryToData(null, DataStream);
                    DataStream = null;
                }
            }
        }

        /// <summary>
        /// Empties the tables and lets Initialize run again. Languages stays as it is, and
        /// DataStream must be set again for anything to reload.
        /// </summary>
        public static void Clear()
        {
            s_inited = false;

            Instance.Localizations.Clear();
        }

        ////////////////////////////////////////////////////////////////////////
        //   Get localization string from the Localization Table
        ////////////////////////////////////////////////////////////////////////

        public static LocalizationLanguage GetLocalization(string lang, out string afterName)
        {
            // afterName reports the language key actually used, and stays as the input when
            // nothing matched.
            afterName = lang;

            // 如果本Localizer未初始化，先初始化
            Initialize();

            if (Instance.Localizations.ContainsKey(lang))
            {
                return Instance.Localizations[lang];
            }

            // Ex. 中文(台灣) => zh-Hant-TW 時會lang="zh-Hant" 先給一個fall-back safe 值
            if (lang.Contains('-'))
            {
                // Takes the text before the first hyphen: "zh-Hant-TW" tries "zh-Hant-TW", then
                // "zh", then "en".
                string clearedString = lang.Substring(0, lang.IndexOf('-'));
                if (Instance.Localizations.ContainsKey(clearedString))
                {
                    afterName = clearedString;
                    return Instance.Localizations[clearedString];
                }
            }
            if (Instance.Localizations.ContainsKey(DEAFAULT_LOCALIZATON_LANGUAGE))
            {
                afterName = DEAFAULT_LOCALIZATON_LANGUAGE;
                return Instance.Localizations[DEAFAULT_LOCALIZATON_LANGUAGE];
            }

             // Null when no table matches and no English table is loaded.
             return null;
        }
    }
}
