/*
 * Describes a version manifest for asset bundles: an overall version number, a device type and a
 * name-to-entry map of per-bundle versions. Protobuf serialization covers only the members tagged
 * ProtoMember, so deviceType, crcCode and lastChangeTime are left out of that form. A separate
 * line-based text form is written by storeToStream and read back by loadStringFile, with "&"
 * separating fields on each line. AwakenConditionData pairs a condition kind with string
 * parameters; isUnlock tests it against hero and player data and getDisplayString builds its
 * localized description.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Dorvimex.Game.Utilities
{
    using System.IO;
    using System.Text;
    using ProtoBuf;
    using Dorvimex.Core.Utilities;

    [ProtoContract]
    public class TotalAssetBundleVersion
    {
        [ProtoMember(20)]
        public int totalVersion = 0;
        [ProtoMember(30)]
        public Dictionary<string, SingleBundleVersion> bundleVersions = new Dictionary<string, SingleBundleVersion>();
        public DorvimexDeviceType deviceType;

        public TotalAssetBundleVersion() { }

        public TotalAssetBundleVersion(int totalVersion)
        {
            this.totalVersion = totalVersion;
        }

        public override string ToString()
        {
            string str = string.Empty;
            var list = bundleVersions.Select(item => item.Value.ToString()).ToList();
            // Entries are joined with ","; a version with no bundles gives an empty string.
            str += string.Join(",", list.ToArray());

            return str;
        }

        /// <summary>
        /// Writes UTF-16 text: first "deviceType&amp;totalVersion", then one "name&amp;version"
        /// line per bundle. For totalVersion 7 with bundles "ui"→3 and "map"→5 the lines are
        /// "&lt;deviceType&gt;&amp;7", "ui&amp;3", "map&amp;5". Disposing the writer also closes
        /// the passed stream.
        /// </summary>
        public static void storeToStream(Stream stream, TotalAssetBundleVersion target)
        {

            using (StreamWriter writer = new StreamWriter(stream, Encoding.Unicode))
            {
                writer.WriteLine(target.deviceType.ToString() + "&" + target.totalVersion);
                foreach (var element in target.bundleVersions)
                {
                    writer.WriteLine(element.Value.ToString());
                }
                writer.Close();
            }
        }

        /// <summary>
        /// The reader's default byte-order-mark detection lets it read the UTF-16 output of
        /// storeToStream. Any exception stops parsing and the partly filled object is returned. An
        /// empty stream gives the default object with totalVersion 0. A malformed or duplicate
        /// bundle line keeps only the bundles read before it.
        /// </summary>
        public static TotalAssetBundleVersion loadStringFile(Stream stream)
        {
            TotalAssetBundleVersion target = new TotalAssetBundleVersion();

            using (StreamReader reader = new StreamReader(stream))
            {
                try
                {
                    var line = reader.ReadLine();
                    var datas = line.Split('&');
                    target.deviceType = (DorvimexDeviceType)Enum.Parse(typeof(DorvimexDeviceType), datas[0]);
                    target.totalVersion = int.Parse(datas[1]);
                    target.bundleVersions = new Dictionary<string, SingleBundleVersion>();
                    string tempStr = string.Empty;
                    while ((tempStr = reader.ReadLine()) != null)
                    {
                        SingleBundleVersion singleBundle = new SingleBundleVersion();
                        bool success = singleBundle.getFromString(tempStr);
                        if (success)
                        {
                            target.bundleVersions.Add(singleBundle.bundleName, singleBundle);
                        }
                    }
                }
                catch (Exception)
                {
                }
                reader.Close();
            }
            return target;
        }
    }

    /// <summary>
    /// Only bundleName and version take part in the protobuf and text forms; crcCode and
    /// lastChangeTime stay in memory only.
    /// </summary>
    [ProtoContract]
    public class SingleBundleVersion
    {
        [ProtoMember(10)]
        public string bundleName = string.Empty;
        [ProtoMember(20)]
        public int version = 0;

        public uint crcCode = 0;
        public string lastChangeTime = string.Empty;

        public SingleBundleVersion() { }

        public SingleBundleVersion(string bundleName, int version, string lastChangeTime = "")
        {
            this.bundleName = bundleName;
            this.version = version;
            this.lastChangeTime = lastChangeTime;
        }

        /// <summary>
        /// Produces the "name&amp;version" line that getFromString parses back.
        /// </summary>
        public override string ToString()
        {
            return bundleName + "&" + version.ToString();
        }

        /// <summary>
        /// "ui&amp;3" yields name "ui" and version 3; fields after the second are ignored. A line
        /// with no "&amp;" or a non-numeric version throws to the caller instead of returning
        /// false.
        /// </summary>
        public bool getFromString(string str)
        {
            try
            {
                var datas = str.Split('&');
                bundleName = datas[0];
                version = int.Parse(datas[1]);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    /// <summary>
    /// The meaning of paramList depends on condition: the hero conditions read one threshold, while
    /// the tier and target conditions read a key followed by a threshold.
    /// </summary>
    [ProtoContract]
    public class AwakenConditionData
    {
        [ProtoMember(510)]
        public AwakenCondition condition;
        [ProtoMember(520)]
        public List<string> paramList = new List<string>();

        public AwakenConditionData() { }

        public AwakenConditionData(AwakenCondition condition, List<string> paramList)
        {
            this.condition = condition;
            this.paramList = paramList;
        }

        private static string s_AwakeConditionCategory = "AwakeConditionTextCategory";

        /// <summary>
        /// Each check fails only when the value is strictly below the parsed threshold. With
        /// HeroLevel and param "30", level 25 fails and level 30 passes. Tier conditions index
        /// hero.awakenDic by paramList[0], while target conditions index pd.heroDictionary by it.
        /// NotYet always fails; kinds not listed pass. A bad number, missing key or missing entry
        /// is caught and reported as locked.
        /// </summary>
        public bool isUnlock(Dorvimex.Game.Entity.HeroDBEntity hero, Dorvimex.Game.Entity.PlayerData pd)
        {
            try
            {
                if (condition == AwakenCondition.HeroLevel)
                {
                    if (hero.levelData.level < int.Parse(this.paramList[0]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.HeroRank)
                {
                    if (hero.rank < int.Parse(this.paramList[0]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.HeroStar)
                {
                    if (hero.star < int.Parse(this.paramList[0]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.TierLevel)
                {
                    var tempHero = hero;
                    if (tempHero.awakenDic[int.Parse(this.paramList[0])].Level < int.Parse(this.paramList[1]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.TierRank)
                {
                    var tempHero = hero;
                    if (tempHero.awakenDic[int.Parse(this.paramList[0])].rank < int.Parse(this.paramList[1]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.TargetRank)
                {
                    var tempHero = pd.heroDictionary[int.Parse(this.paramList[0])];
                    if (tempHero.rank < int.Parse(this.paramList[1]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.TargetLevel)
                {
                    var tempHero = pd.heroDictionary[int.Parse(this.paramList[0])];
                    if (tempHero.levelData.level < int.Parse(this.paramList[1]))
                    {
                        return false;
                    }
                }
                else if (condition == AwakenCondition.NotYet)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts from the localized text for the condition name and appends the threshold. Tier
        /// and target conditions first format a name into the text's {0}. For TierLevel with heroId
        /// 12 and params ["2","40"], entry "12_2" supplies the name, then "40" is appended. Tier
        /// conditions read awakenExcel.heroId, so callers must supply it for them. Exceptions are
        /// not caught here, and other kinds return the localized text unchanged.
        /// </summary>
        public string getDisplayString(Dorvimex.Game.Entity.PlayerData pd, Dorvimex.Game.Entity.HeroAwakenExcelEntity awakenExcel = null)
        {
            var localizeKey = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_AwakeConditionCategory, this.condition.ToString(), true);
            if (condition == AwakenCondition.HeroLevel)
            {
                localizeKey = localizeKey + this.paramList[0].ToString();
            }
            else if (condition == AwakenCondition.HeroRank)
            {
                localizeKey = localizeKey + this.paramList[0].ToString();
            }
            else if (condition == AwakenCondition.HeroStar)
            {
                localizeKey = localizeKey + this.paramList[0].ToString();
            }
            else if (condition == AwakenCondition.TierLevel)
            {
                var heroName = Dorvimex.Game.Entity.HeroAwakenExcelManager.Instance.GetDataByID(awakenExcel.heroId + "_" + this.paramList[0].ToString()).getName;
                localizeKey = string.Format(localizeKey, heroName);
                localizeKey = localizeKey + this.paramList[1].ToString();
            }
            else if (condition == AwakenCondition.TierRank)
            {
                var heroName = Dorvimex.Game.Entity.HeroAwakenExcelManager.Instance.GetDataByID(awakenExcel.heroId + "_" + this.paramList[0].ToString()).getName;
                localizeKey = string.Format(localizeKey, heroName);
                localizeKey = localizeKey + this.paramList[1].ToString();
            }
            else if (condition == AwakenCondition.TargetRank)
            {
                var heroName = Dorvimex.Game.Entity.HeroExcelManager.Instance.GetDataByID(int.Parse(this.paramList[0])).getName;
                localizeKey = string.Format(localizeKey, heroName);
                localizeKey = localizeKey + this.paramList[1].ToString();
            }
            else if (condition == AwakenCondition.TargetLevel)
            {
                var heroName = Dorvimex.Game.Entity.HeroExcelManager.Instance.GetDataByID(int.Parse(this.paramList[0])).getName;
                localizeKey = string.Format(localizeKey, heroName);
                localizeKey = localizeKey + this.paramList[1].ToString();
            }

            return localizeKey;
        }


    }
}
