/*
 * Declares an interface for querying dated string events inside a time window, as the first event,
 * the last event or a bounded list, plus a three-way event kind that defaults to NotExecuted.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;

// ReSharper disable once CheckNamespace
namespace Dorvimex.Game.Entity
{
    public enum DateTimeEventType
    {
        NotExecuted,
        OneTime,
        EveryInterval
    }

    public interface IDateTimeEventFunctions
    {
        /// <summary>
        /// Both single lookups return a found flag and deliver the time and string pair through the
        /// out parameter.
        /// </summary>
        bool getFirstEvent(DateTime fromTime, DateTime toTime, out DorvimexTuple<DateTime, string> targetEvent);
        bool getLastEvent(DateTime fromTime, DateTime toTime, out DorvimexTuple<DateTime, string> targetEvent);
        List<DorvimexTuple<DateTime, string>> getEventsBetweenTime(DateTime fromTime, DateTime toTime, bool fromFirst, int maxCount);
    }
}
