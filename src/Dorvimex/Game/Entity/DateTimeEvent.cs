/*
 * Models one scheduled occurrence rule: a label (dataString), a kind (NotExecuted, OneTime or
 * EveryInterval), a start time and a repeat interval. It answers three questions about a time
 * window: the earliest occurrence, the latest occurrence, and every occurrence. getFirstEvent and
 * getLastEvent work out the answer by arithmetic, without iterating over occurrences.
 * getEventsBetweenTime takes the result of getFirstEvent and steps forward by the interval. The
 * fields are protobuf members, so the parsed rule can be serialized as it stands.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DateTimeEvent : IDateTimeEventFunctions
    {
        private const int MAXIMUM_EVENTS_COUNT = 20;
        /// <summary>
        /// Raw text the rule was parsed from; DateTimeEventDataWithID.StringToDateTimeEvent stores
        /// it after removing line breaks.
        /// </summary>
        [ProtoMember(10)]
        public string originalString = string.Empty;
        /// <summary>
        /// Label returned with every occurrence; DateTimeJudger compares it with "Open" and
        /// "Close", and DateTimeEventList treats an empty label as "no event found".
        /// </summary>
        [ProtoMember(20)]
        public string dataString = string.Empty;
        /// <summary>
        /// Selects the branch in each query; NotExecuted never yields an occurrence.
        /// </summary>
        [ProtoMember(30)]
        public DateTimeEventType eventType;
        [ProtoMember(40)]
        public System.DateTime startTime = System.DateTime.MinValue;
        /// <summary>
        /// Gap between repeats for EveryInterval; Zero limits a repeating rule to its start
        /// occurrence.
        /// </summary>
        [ProtoMember(50)]
        public System.TimeSpan timeInterval = System.TimeSpan.Zero;

        public DateTimeEvent()
        {
        }

        /// <summary>
        /// Finds the earliest occurrence with fromTime &lt;= t &lt; toTime. The out value is always
        /// assigned, and holds startTime and the label even when the method returns false.
        /// </summary>
        public bool getFirstEvent(System.DateTime fromTime, System.DateTime toTime, out DorvimexTuple<System.DateTime, string> targetEvent)
        {
            // Reversed bounds are swapped. Equal bounds leave an empty window that no occurrence
            // can satisfy.
            if (fromTime >= toTime)
            {
                var temp = fromTime;
                fromTime = toTime;
                toTime = temp;
            }
            targetEvent = new DorvimexTuple<System.DateTime, string>(startTime, dataString);
            if (eventType == DateTimeEventType.NotExecuted)
            {
                return false;
            }
            if (eventType == DateTimeEventType.OneTime)
            {
                if (fromTime <= startTime && startTime < toTime)
                {
                    targetEvent = new DorvimexTuple<System.DateTime, string>(startTime, dataString);
                    return true;
                }
            }
            else if (eventType == DateTimeEventType.EveryInterval)
            {
                // A repeating rule that starts at or after the window end has no occurrence inside
                // the window.
                if (startTime >= toTime)
                {
                    return false;
                }
                // If the start lies inside the window, the start itself is the earliest
                // occurrence.
                if (fromTime <= startTime)
                {
                    targetEvent = new DorvimexTuple<System.DateTime, string>(startTime, dataString);
                    return true;
                }
                if (timeInterval == System.TimeSpan.Zero)
                {
                    return false;
                }
                // Counts the intervals needed to reach fromTime and rounds up, so the result is
                // the first repeat at or after fromTime. Example: start 10:00, interval 1h,
                // fromTime 12:30 gives 2.5, rounded to 3, so the result is 13:00, which is
                // returned only if it is before toTime.
                var time = fromTime.Subtract(startTime);
                var times = (time.TotalSeconds / timeInterval.TotalSeconds);
                var intTimes = System.Math.Ceiling(times);
                // The offset is rebuilt from the interval's day, hour, minute and second parts,
                // each multiplied by the count, so any millisecond part of the interval is not
                // counted here. Convert.ToInt32, the TimeSpan constructor and DateTime.Add each
                // throw if a product or the sum falls out of range.
                var targetTime = startTime.Add(new System.TimeSpan(
                        System.Convert.ToInt32(timeInterval.Days * intTimes), System.Convert.ToInt32(timeInterval.Hours * intTimes),
                        System.Convert.ToInt32(timeInterval.Minutes * intTimes), System.Convert.ToInt32(timeInterval.Seconds * intTimes)
                        ));
                if (targetTime < toTime)
                {
                    targetEvent = new DorvimexTuple<System.DateTime, string>(targetTime, dataString);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the latest occurrence in the window after clamping the window to the
        /// GameDefinitions limits. The out value is always assigned, and holds startTime and the
        /// label when the method returns false.
        /// </summary>
        public bool getLastEvent(System.DateTime fromTime, System.DateTime toTime, out DorvimexTuple<System.DateTime, string> targetEvent)
        {
            if (fromTime >= toTime)
            {
                var temp = fromTime;
                fromTime = toTime;
                toTime = temp;
            }

            // Clamping lets callers pass DateTime.MinValue or MaxValue as open ends;
            // DateTimeJudger passes DateTime.MinValue.
            if(fromTime < GameDefinitions.DATETIME_MIN_VALUE)
            {
                fromTime = GameDefinitions.DATETIME_MIN_VALUE;
            }
            if(toTime > GameDefinitions.DATETIME_MAX_VALUE)
            {
                toTime = GameDefinitions.DATETIME_MAX_VALUE;
            }
            targetEvent = new DorvimexTuple<System.DateTime, string>(startTime, dataString);
            if (eventType == DateTimeEventType.NotExecuted)
            {
                return false;
            }
            if (eventType == DateTimeEventType.OneTime)
            {
                if (fromTime <= startTime && startTime < toTime)
                {
                    targetEvent = new DorvimexTuple<System.DateTime, string>(startTime, dataString);
                    return true;
                }
            }
            else if (eventType == DateTimeEventType.EveryInterval)
            {
                if (startTime >= toTime)
                {
                    return false;
                }
                // With a zero interval, a repeating rule reports no last occurrence, even when its
                // start lies in the window.
                if (timeInterval == System.TimeSpan.Zero)
                {
                    return false;
                }
                // Rounds the elapsed intervals down to find the last repeat at or before toTime.
                // Example: start 10:00, interval 1h, window 11:15 to 12:40 gives 2.67, rounded to
                // 2, so the result is 12:00, which is at least 11:15 and is returned. When toTime
                // falls exactly on a repeat, that repeat is returned, unlike in the OneTime
                // branch.
                var time = toTime.Subtract(startTime);
                var times = (time.TotalSeconds / timeInterval.TotalSeconds);
                var intTimes = System.Math.Floor(times);
                var targetTime = startTime.Add(new System.TimeSpan(
                        System.Convert.ToInt32(timeInterval.Days * intTimes), System.Convert.ToInt32(timeInterval.Hours * intTimes),
                        System.Convert.ToInt32(timeInterval.Minutes * intTimes), System.Convert.ToInt32(timeInterval.Seconds * intTimes)
                        ));
                if (targetTime >= fromTime)
                {
                    targetEvent = new DorvimexTuple<System.DateTime, string>(targetTime, dataString);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists occurrences in [fromTime, toTime) in ascending time order, up to maximumSize
        /// entries. It starts from getFirstEvent and adds timeInterval for each later entry.
        /// </summary>
        public List<DorvimexTuple<System.DateTime, string>> getEventsBetweenTime(System.DateTime fromTime, 
            System.DateTime toTime, bool fromFirst = true, int maximumSize = 100)
        {
            if (fromTime >= toTime)
            {
                var temp = fromTime;
                fromTime = toTime;
                toTime = temp;
            }
            List<DorvimexTuple<System.DateTime, string>> result = new List<DorvimexTuple<System.DateTime, string>>();
            DorvimexTuple<System.DateTime, string> firstEvent = null;
            if (getFirstEvent(fromTime, toTime, out firstEvent))
            {
                var currentTime = firstEvent.item1;
                for (int i = 0; i < maximumSize; i++)
                {
                    // toTime is exclusive, so an occurrence that lands exactly on it is not added.
                    if (currentTime >= toTime)
                    {
                        break;
                    }
                    else
                    {
                        var evt = new DorvimexTuple<System.DateTime, string>(currentTime, dataString);
                        result.Add(evt);
                    }
                    // A one-time event, or one with a zero interval, has a single occurrence.
                    if (eventType == DateTimeEventType.OneTime || timeInterval == System.TimeSpan.Zero)
                    {
                        break;
                    }
                    currentTime = currentTime.Add(timeInterval);
                }
            }
            return result;
        }

    }
}
