/*
 * Guild-side counterpart of the player constraint table. GuildConstraintExcelEntity rows hold a
 * GuildConstrinatType and string parameters, and GuildConstraintExcelManager.Instance checks them
 * against a GuildDBEntity's guildLevel and currentMembers. intParams parses the parameters into
 * integers once and caches them, and the checker reads them by position, so a row's parameter
 * count must cover the indices its type uses. Results come back as GameOPResultCode values rather
 * than exceptions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{

    /// <summary>
    /// 条件
    /// </summary>
    [ProtoContract]
    public class GuildConstraintExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Holds the same category string as the player constraint table, so guild type names are
        /// looked up in the same localization category.
        /// </summary>
        public static string s_ConstraintDisplayCategory = "ConstraintDisplayCategory";

        public override string ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }


        [CSVData("constraintType", Translator = "StringToEnumObject", EnumType = typeof(GuildConstrinatType))]
        [ProtoMember(20)]
        public GuildConstrinatType constraintType { get; set; }

        [CSVData("constraintParams", Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> constraintParams { get; set; }

        /// <summary>
        /// Localized template for the type name, with raw parameter strings substituted in order.
        /// None returns an empty string.
        /// </summary>
        public string getDisplayText()
        {
            if (constraintType == GuildConstrinatType.None)
            {
                return string.Empty;
            }
            string text = Localizer.GetLocalization(s_ConstraintDisplayCategory, constraintType.ToString(), true);
            text = string.Format(text, constraintParams.ToArray());
            return text;
        }

        /// <summary>
        /// Filled on the first read of intParams and kept afterwards. Unparseable entries become 0
        /// so indices match constraintParams, e.g. ["3",""] gives [3,0].
        /// </summary>
        private List<int> _intParams = null;
        public List<int> intParams
        {
            get
            {
                if (_intParams == null)
                {
                    _intParams = new List<int>();
                    foreach (var item in constraintParams)
                    {
                        try
                        {
                            var tInt = int.Parse(item);
                            _intParams.Add(tInt);
                        }
                        catch
                        {
                            _intParams.Add(0);
                        }
                    }
                }
                return _intParams;
            }
        }
    }

    public class GuildConstraintExcelManager : DataWithIDManager<GuildConstraintExcelEntity, string>
    {
        public static GuildConstraintExcelManager Instance = new GuildConstraintExcelManager();


        /// <summary>
        /// Each entity is re-fetched by its id through GetDataByID before evaluation. The first
        /// failing code is returned, and an empty list passes.
        /// </summary>
        public GameOPResultCode isAvalible(List<GuildConstraintExcelEntity> constraintIds, GuildDBEntity guildData)
        {
            foreach (var item in constraintIds)
            {
                var result = isAvalible(item.id, guildData);
                if (!result.IsGeneralSuccsess())
                {
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }
        public GameOPResultCode isAvalible(string constraintId, GuildDBEntity guildData)
        {
            GuildConstraintExcelEntity tConstraintData = GetDataByID(constraintId);
            // Index or parse errors inside the checks, e.g. GuildLevelRange with one parameter,
            // surface as SystemError.
            try
            {
                if (tConstraintData.constraintType == GuildConstrinatType.GuildMoreThanLevel)
                {
                    if (guildData.guildLevel >= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == GuildConstrinatType.GuildLessThanLevel)
                {
                    if (guildData.guildLevel <= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == GuildConstrinatType.GuildLevelRange)
                {
                    // Inclusive range: [3,5] accepts levels 3 to 5, and a guild in range falls
                    // through to the final return Success.
                    if (guildData.guildLevel < tConstraintData.intParams[0])
                        return GameOPResultCode.ConstraintNotMatch;
                    if (guildData.guildLevel > tConstraintData.intParams[1])
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == GuildConstrinatType.GuildMoreThanMember)
                {
                    // Compared against the guild's current member count; [20] passes at 20 members
                    // or more.
                    if (guildData.currentMembers >= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == GuildConstrinatType.GuildLessThanMember)
                {
                    if (guildData.currentMembers <= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == GuildConstrinatType.GuildMemberRange)
                {
                    // Same inclusive pattern as the level range, applied to member count: [10,30]
                    // rejects 9 and 31.
                    if (guildData.currentMembers < tConstraintData.intParams[0])
                        return GameOPResultCode.ConstraintNotMatch;
                    if (guildData.currentMembers > tConstraintData.intParams[1])
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else
                {
                    // Types without a check here, None included, always pass.
                    return GameOPResultCode.Success;
                }
            }
            catch (Exception)
            {

                return GameOPResultCode.SystemError;
            }
            return GameOPResultCode.Success;
        }
    }


}
