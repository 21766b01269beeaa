/*
 * Decides whether something is available at a given moment, and when that state next changes,
 * using a schedule string of DateTimeEventLists separated by '>'. Each list acts as a layer whose
 * latest event up to the moment must be labelled "Open". The moment is available only when every
 * layer is open. A judger with no lists is always available. isAvalibleInTime is the core test.
 * The other methods build on it: they look backward with getLastEvent and forward with
 * getEventsBetweenTime, then filter by the "Open" and "Close" labels.
 */
using Dorvimex.Core.DataStructures;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class DateTimeJudger
    {
        /// <summary>
        /// Separates layers; inside a layer ';' separates events and ':' separates fields.
        /// </summary>
        private const char DT_EVENT_LIST_SPLITER = '>';

        public DateTimeJudger()
        {
        }

        /// <summary>
        /// Stores the input without line breaks, parses each layer and keeps only non-empty layers.
        /// An empty string therefore gives a judger with no layers, which is always available.
        /// </summary>
        public static DateTimeJudger convert(string inputStr)
        {
            DateTimeJudger dtJudger = new DateTimeJudger();
            dtJudger.originString = inputStr;
            dtJudger.originString = dtJudger.originString.Replace("\n", string.Empty);
            dtJudger.originString = dtJudger.originString.Replace("\r", string.Empty);
            var subStrList = dtJudger.originString.Split(DT_EVENT_LIST_SPLITER);
            DateTimeEventDataWithID<int> convertor = new DateTimeEventDataWithID<int>();
            foreach (var subStr in subStrList)
            {
                var newDateTimeEventList = convertor.StringToDateTimeEventList(subStr) as DateTimeEventList;
                if (newDateTimeEventList != null)
                {
                    if (!newDateTimeEventList.isEmpty)
                    {
                        dtJudger.list.Add(newDateTimeEventList);
                    }
                }
            }
            return dtJudger;
        }

        public string originString = string.Empty;
        public List<DateTimeEventList> list = new List<DateTimeEventList>();

        /// <summary>
        /// Walks the layers in order and returns the latest event up to dt from the first layer
        /// that is not open. A layer with no earlier event yields (dt, "Close"). If every layer is
        /// open, the result is the last layer's event. With no layers, the result is (dt, "Open").
        /// </summary>
        public DorvimexTuple<System.DateTime, string> getPreviousEvent(System.DateTime dt)
        {
            DorvimexTuple<System.DateTime, string> result = new DorvimexTuple<System.DateTime, string>();
            if (list.Count == 0)
            {
                result.item1 = dt;
                result.item2 = "Open";
            }
            else
            {
                foreach (var dateTimeEventList in list)
                {
                    // The out parameter overwrites result on every pass, so the value returned
                    // depends on where the loop stops.
                    if (dateTimeEventList.getLastEvent(System.DateTime.MinValue, dt, out result))
                    {
                        if (result.item2 != "Open")
                        {
                            break;
                        }
                    }
                    else
                    {
                        result.item1 = dt;
                        result.item2 = "Close";
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// If dt is not open, returns the previous event, which is at or before dt. Otherwise it
        /// takes the first "Close" occurrence at or after dt in each layer and returns the earliest
        /// of them, or null if none exists.
        /// </summary>
        public DorvimexTuple<System.DateTime, string> getNextCloseEvent(System.DateTime dt)
        {
            DorvimexTuple<System.DateTime, string> lastEvt = getPreviousEvent(dt);
            if (lastEvt.item2 != "Open")
            {
                return lastEvt;
            }
            DorvimexTuple<System.DateTime, string> result = new DorvimexTuple<System.DateTime, string>(System.DateTime.MaxValue, "NULL");
            foreach (var dateTimeEventList in list)
            {
                var evts = dateTimeEventList.getEventsBetweenTime(dt, System.DateTime.MaxValue);
                foreach (var evt in evts)
                {
                    if (evt.item2 == "Close")
                    {
                        if (evt.item1 < result.item1)
                        {
                            result = evt;
                        }
                        // Occurrences come back sorted by time, so the first "Close" found in a
                        // layer is that layer's earliest.
                        break;
                    }
                }
            }
            if (result.item2 == "NULL")
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns the earliest "Open" occurrence at or after dt at which every layer is open,
        /// checking only the first such occurrence per layer. If none exists, it returns the
        /// (MaxValue, "Close") sentinel rather than null.
        /// </summary>
        public DorvimexTuple<System.DateTime, string> getNextOpenEvent(System.DateTime dt)
        {
            DorvimexTuple<System.DateTime, string> result = new DorvimexTuple<System.DateTime, string>(System.DateTime.MaxValue, "Close");
            foreach (var dateTimeEventList in list)
            {
                var evts = dateTimeEventList.getEventsBetweenTime(dt, System.DateTime.MaxValue);
                foreach (var evt in evts)
                {
                    if (evt.item2 == "Open")
                    {
                        if (isAvalibleInTime(evt.item1))
                        {
                            if (result.item1 > evt.item1)
                            {
                                result = evt;
                            }
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// When dt is available, returns the next close; otherwise returns the next open. A missing
        /// result, or one not strictly after dt, is replaced by a MaxValue sentinel.
        /// </summary>
        public DorvimexTuple<System.DateTime, string> getNextEvent(System.DateTime dt)
        {
            if (isAvalibleInTime(dt))
            {
                var result = getNextCloseEvent(dt);
                if (result == null || result.item1 <= dt)
                {
                    return new DorvimexTuple<System.DateTime, string>(System.DateTime.MaxValue, "Close");
                }
                else
                {
                    return result;
                }
            }
            else
            {
                var result = getNextOpenEvent(dt);
                if (result == null || result.item1 <= dt)
                {
                    return new DorvimexTuple<System.DateTime, string>(System.DateTime.MaxValue, "Open");
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// The window end is dt plus half a second, so an event at exactly dt counts even though
        /// the window end is exclusive. Example: a one-time "Open" event at 10:00 is found for dt
        /// 10:00. A layer without any earlier event makes the result false.
        /// </summary>
        public bool isAvalibleInTime(System.DateTime dt)
        {
            foreach (var dateTimeEventList in list)
            {
                DorvimexTuple<System.DateTime, string> result = null;
                if (dateTimeEventList.getLastEvent(System.DateTime.MinValue, dt.AddSeconds(0.5), out result))
                {
                    if (result.item2 != "Open")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
