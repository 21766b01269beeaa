/*
 * Combines several DateTimeEvent rules into one schedule that answers the same three window
 * queries. The first-event query returns the earliest first occurrence across the members. The
 * last-event query returns the latest last occurrence. The occurrence list merges every member's
 * occurrences and sorts them by time. Failure is signalled through an empty label in the out
 * value, not by a separate flag.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DateTimeEventList : IDateTimeEventFunctions
    {
        public DateTimeEventList()
        {
            this.originalString = string.Empty;
            this.eventList = new List<DateTimeEvent>();
        }
        [ProtoMember(10)]
        public string originalString = string.Empty;

        [ProtoMember(20)]
        public List<DateTimeEvent> eventList = new List<DateTimeEvent>();

        /// <summary>
        /// DateTimeJudger.convert uses this to skip lists that parsed to no events.
        /// </summary>
        public bool isEmpty
        {
            get
            {
                return this.eventList.Count() == 0;
            }
        }

        /// <summary>
        /// Starts from a MaxValue sentinel with an empty label and keeps the earliest member
        /// result. The &lt;= test means that on a tie, the member later in the list wins.
        /// </summary>
        public bool getFirstEvent(System.DateTime fromTime, System.DateTime toTime, out DorvimexTuple<System.DateTime, string> targetEvent)
        {
            targetEvent = new DorvimexTuple<System.DateTime, string>(System.DateTime.MaxValue, string.Empty);
            DorvimexTuple<System.DateTime, string> currentEvent = null;
            foreach (var evt in this.eventList)
            {
                if (evt.getFirstEvent(fromTime, toTime, out currentEvent))
                {
                    if (currentEvent.item1 <= targetEvent.item1)
                    {
                        targetEvent = currentEvent;
                    }
                }
            }
            // If no member matched, the label is still empty. A member whose own label is empty is
            // also treated as no match.
            if (targetEvent.item2 == string.Empty)
            {
                return false;
            }
            return true;
        }

        public bool getLastEvent(System.DateTime fromTime, System.DateTime toTime, out DorvimexTuple<System.DateTime, string> targetEvent)
        {
            // Mirror of getFirstEvent: starts from a MinValue sentinel and keeps the latest
            // result. The >= test lets later members win ties. An empty label means no member
            // matched.
            targetEvent = new DorvimexTuple<System.DateTime, string>(System.DateTime.MinValue, string.Empty);
            DorvimexTuple<System.DateTime, string> currentEvent = null;
            foreach (var evt in this.eventList)
            {
                if (evt.getLastEvent(fromTime, toTime, out currentEvent))
                {
                    if (currentEvent.item1 >= targetEvent.item1)
                    {
                        targetEvent = currentEvent;
                    }
                }
            }
            if (targetEvent.item2 == string.Empty)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each member contributes at most maxCountOfEachList occurrences, so the merged list can
        /// hold up to members × cap entries. List.Sort is not stable, so the order of entries with
        /// equal times is not fixed.
        /// </summary>
        public List<DorvimexTuple<System.DateTime, string>> getEventsBetweenTime(System.DateTime fromTime, System.DateTime toTime, bool fromFirst = true, int maxCountOfEachList = 50)
        {
            List<DorvimexTuple<System.DateTime, string>> result = new List<DorvimexTuple<System.DateTime, string>>();
            foreach (var evt in this.eventList)
            {
                result.AddRange(evt.getEventsBetweenTime(fromTime, toTime, fromFirst, maxCountOfEachList));
            }
            result.Sort((DorvimexTuple<System.DateTime, string> a, DorvimexTuple<System.DateTime, string> b) =>
            {
                return a.item1.CompareTo(b.item1);
            });
            return result;
        }
    }
}
