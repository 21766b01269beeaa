/*
 * Holds player-side constraint rows loaded from a table and checks them against a player's state.
 * Each ConstraintExcelEntity stores a constraint type plus raw string parameters. intParams turns
 * those strings into integers once and caches them, and both the checker and the time-window
 * builder read parameters by position from it. ConstraintExcelManager.Instance looks rows up by
 * id, and isAvalible compares the player's level, VIP level or time since registration with those
 * numbers and returns a GameOPResultCode. getDisplayText and getDateTimeJudger present the same
 * row as localized text and as a DateTimeJudger schedule.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 条件
    /// </summary>
    [ProtoContract]
    public class ConstraintExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Localization category in which each constraint type's display template is looked up,
        /// keyed by the enum name.
        /// </summary>
        public static string s_ConstraintDisplayCategory = "ConstraintDisplayCategory";

        public override string ID
        {
            get
            {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }


        [CSVData("constraintType", Translator = "StringToEnumObject", EnumType = typeof(ConstrinatType))]
        [ProtoMember(20)]
        public ConstrinatType constraintType { get; set; }

        [CSVData("constraintParams", Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> constraintParams { get; set; }

        /// <summary>
        /// Fetches the template localized for this type's name and fills its {0}, {1}...
        /// placeholders with the raw parameter strings in order. A template that cites more
        /// placeholders than there are parameters makes string.Format throw FormatException. Type
        /// None returns an empty string without a lookup.
        /// </summary>
        public string getDisplayText(PlayerData playerData)
        {
            if (constraintType == Utilities.ConstrinatType.None)
            {
                return string.Empty;
            }
            string text = Localizer.GetLocalization(s_ConstraintDisplayCategory, constraintType.ToString(), true);
            text = string.Format(text, constraintParams.ToArray());
            return text;
        }


        /// <summary>
        /// Cache behind intParams. It stays null until the first read, and later changes to
        /// constraintParams are not reflected in it.
        /// </summary>
        private List<int> _intParams = null;
        public List<int> intParams
        {
            get
            {
                if (_intParams == null)
                {
                    // Each parameter maps to exactly one entry, so positions stay aligned with
                    // constraintParams. A value int.Parse rejects becomes 0 instead of being
                    // dropped, e.g. ["5","x","9"] gives [5,0,9].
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




        /// <summary>
        /// True only for the two types measured in hours from registration, the same two that
        /// getDateTimeJudger turns into a bounded window.
        /// </summary>
        public bool isTimeIssue
        {
            get
            {
                if (constraintType == Utilities.ConstrinatType.FromRegisterByHour || constraintType == Utilities.ConstrinatType.FromRegisterRangeByHour)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Both register-based types become a one-time Open/Close pair of timestamps, formatted as
        /// text and parsed by DateTimeJudger.convert; every other type, None included, becomes
        /// "AlwaysOpen". Hours are added to the stored registration time. So FromRegisterByHour
        /// with [24] opens at registration and closes 24 hours later, while FromRegisterRangeByHour
        /// with [24,72] opens 24 hours after it and closes 72 hours after it.
        /// </summary>
        public DateTimeJudger getDateTimeJudger(PlayerData playerData)
        {
            DateTimeJudger dateTimeJudge = new DateTimeJudger();
            if (constraintType == Utilities.ConstrinatType.FromRegisterByHour)
            {
                string template = "Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0";
                var start = playerData.playerDBEntity.registerTime;
                var end = playerData.playerDBEntity.registerTime.AddHours(intParams[0]);
                dateTimeJudge = DateTimeJudger.convert(string.Format(template, start.ToString("yyyy-MM-dd HH-mm-ss"), end.ToString("yyyy-MM-dd HH-mm-ss")));
            }
            else if (constraintType == Utilities.ConstrinatType.FromRegisterRangeByHour)
            {
                string template = "Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0";

                var start = playerData.playerDBEntity.registerTime.AddHours(intParams[0]);
                var end = playerData.playerDBEntity.registerTime.AddHours(intParams[1]);
                dateTimeJudge = DateTimeJudger.convert(string.Format(template, start.ToString("yyyy-MM-dd HH-mm-ss"), end.ToString("yyyy-MM-dd HH-mm-ss")));
            }
            else
            {
                dateTimeJudge = DateTimeJudger.convert("AlwaysOpen");
            }
            return dateTimeJudge;
        }
    }


    public class ConstraintExcelManager : DataWithIDManager<ConstraintExcelEntity, string>
    {
        public static ConstraintExcelManager Instance = new ConstraintExcelManager();
        /// <summary>
        /// Checks ids in list order and stops at the first result IsGeneralSuccsess rejects,
        /// returning that code. An empty list yields Success.
        /// </summary>
        public GameOPResultCode isAvalible(List<string> constraintIds, PlayerData playerData)
        {
            foreach (var item in constraintIds)
            {
                var result = isAvalible(item, playerData);
                if (!result.IsGeneralSuccsess())
                {
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }
        public GameOPResultCode isAvalible(string constraintId, PlayerData playerData)
        {
            ConstraintExcelEntity tConstraintData = GetDataByID(constraintId);
            // Any exception while evaluating, such as reading intParams[1] for a row with only one
            // parameter, is returned as SystemError rather than thrown.
            try
            {
                if (tConstraintData.constraintType == ConstrinatType.MoreThanLevel)
                {
                    if (playerData.playerDBEntity.levelData.level >= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == ConstrinatType.LessThanLevel)
                {
                    if (playerData.playerDBEntity.levelData.level <= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == ConstrinatType.LevelRange)
                {
                    // Bounds are inclusive: with [10,20], level 10 or 20 passes. A level in range
                    // falls out of the if-chain to the final return Success.
                    if (playerData.playerDBEntity.levelData.level < tConstraintData.intParams[0])
                        return GameOPResultCode.ConstraintNotMatch;
                    if (playerData.playerDBEntity.levelData.level > tConstraintData.intParams[1])
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == ConstrinatType.MoreThanVIP)
                {
                    if (playerData.playerDBEntity.VIPLevelData.level >= tConstraintData.intParams[0])
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == ConstrinatType.FromRegisterByHour)
                {
                    // Passes while the synchronized current time is at or before registration plus
                    // intParams[0] hours; e.g. [48] passes up to exactly 48 hours after
                    // registering.
                    TimeSpan timeSpan = new TimeSpan(tConstraintData.intParams[0], 0, 0);
                    var registerEndTime = playerData.playerDBEntity.registerTime + timeSpan;
                    if (playerData.synchronizedNowTime <= registerEndTime)
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else if (tConstraintData.constraintType == ConstrinatType.FromRegisterRangeByHour)
                {
                    TimeSpan timeSpanStart = new TimeSpan(tConstraintData.intParams[0], 0, 0);
                    var registerStartTime = playerData.playerDBEntity.registerTime + timeSpanStart;
                    TimeSpan timeSpanEnd = new TimeSpan(tConstraintData.intParams[1], 0, 0);
                    var registerEndTime = playerData.playerDBEntity.registerTime + timeSpanEnd;
                    if (playerData.synchronizedNowTime >= registerStartTime && playerData.synchronizedNowTime <= registerEndTime)
                        return GameOPResultCode.Success;
                    else
                        return GameOPResultCode.ConstraintNotMatch;
                }
                else
                {
                    // Types with no check here, None included, always pass.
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
