/*
 * Turns text values into schedule objects. A list is made of events separated by ';'. Each event
 * has four ':'-separated fields: label, DateTimeEventType name, start time as "yyyy-MM-dd
 * HH-mm-ss", and an interval as "days-hours-minutes-seconds". Each parser removes line breaks
 * first, and returns an object that callers cast to DateTimeEvent, DateTimeEventList or TimeSpan.
 * Because the class is a DataWithID base, row types such as GuildMissionExcelEntity inherit these
 * parsers.
 */
using Dorvimex.Core.Data;
using System.Globalization;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class DateTimeEventDataWithID<T> : DataWithID<T> 
    {
        /// <summary>
        /// The time part uses hyphens instead of colons because the event text is split on ':'
        /// before the date is parsed.
        /// </summary>
        private static string dateTimeFormatString = "yyyy-MM-dd HH-mm-ss";
        /// <summary>
        /// An empty string yields a NotExecuted event. Text with exactly four fields yields a
        /// filled event, and any other field count yields null. Enum.Parse and DateTime.ParseExact
        /// throw when a field has the wrong form.
        /// </summary>
        public object StringToDateTimeEvent(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                DateTimeEvent dt = new DateTimeEvent();
                dt.eventType = DateTimeEventType.NotExecuted;
                return dt;
            }
            DateTimeEvent targetResult = new DateTimeEvent();
            targetResult.originalString = str;
            string[] strList = str.Split(":".ToCharArray());
            if (strList.Length == 4)
            {
                targetResult.dataString = strList[0];
                targetResult.eventType = (DateTimeEventType)System.Enum.Parse(typeof(DateTimeEventType), strList[1]);
                targetResult.startTime = System.DateTime.ParseExact(strList[2], dateTimeFormatString, CultureInfo.InvariantCulture);
                targetResult.timeInterval = (System.TimeSpan)StringToTimeSpan(strList[3]);
                return targetResult;
            }
            return null;
        }

        /// <summary>
        /// Splits on ';' and ignores empty pieces, so a trailing semicolon is harmless. Pieces that
        /// return null (not four fields) are dropped. Empty input gives an empty list, not null.
        /// </summary>
        public object StringToDateTimeEventList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                DateTimeEventList resultEmpty = new DateTimeEventList();
                return resultEmpty;
            }
            DateTimeEventList target = new DateTimeEventList();
            target.originalString = str;
            var subStrs = str.Split(";".ToCharArray());
            foreach (var subStr in subStrs)
            {
                if (subStr != string.Empty && subStr != null)
                {
                    var newDateTimeEvent = StringToDateTimeEvent(subStr) as DateTimeEvent;
                    if (newDateTimeEvent != null)
                    {
                        target.eventList.Add(newDateTimeEvent);
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Reads four '-'-separated integers as days, hours, minutes and seconds; for example
        /// "0-1-30-0" is 1 hour 30 minutes. Empty input gives Zero. Fewer than four parts, or a
        /// part that is not a number, makes the parse throw.
        /// </summary>
        public object StringToTimeSpan(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return System.TimeSpan.Zero;
            }
            var strList = str.Split("-".ToCharArray()).ToList();
            var intList = strList.ConvertAll(a => int.Parse(a)).ToList();
            System.TimeSpan targetValue = new System.TimeSpan(intList[0], intList[1], intList[2], intList[3]);
            return targetValue;
        }
    }
}
