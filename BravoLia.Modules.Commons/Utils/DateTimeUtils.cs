/*
 * Converts nullable DateTime values to and from milliseconds since the Unix epoch, passing null
 * straight through. It also splits a span into consecutive ranges of a set number of months or
 * days; each range starts where the previous one ended and the last is cut off at the end date.
 * The ranges are produced lazily, only as the caller enumerates them.
 */
using System;
using System.Collections.Generic;

namespace BravoLia.Modules.Commons.Utils;

public static class DateTimeUtils
{
    private static readonly DateTime _epoch = DateTime.UnixEpoch;

    public static double? ToMillisTimestamp(DateTime? value)
    {
        if (value == null) return null;

        // DateTime subtraction ignores Kind, so a local time is counted as if it were UTC; for
        // example, 1970-01-01 00:00:01.5 gives 1500.
        return (value.Value - _epoch).TotalMilliseconds;
    }

    public static DateTime? FromMillisTimestamp(this double? timestamp)
    {
        if (timestamp == null) return null;

        // The result has Kind Utc, taken from the epoch.
        return _epoch.AddMilliseconds(timestamp.Value);
    }

    public static IEnumerable<DateTimeRange> GetRangeByMonth(DateTime startDate, DateTime endDate, int incrementByMonth = 12)
    {
        var start = startDate;
        // With start 2020-01-15, end 2021-06-01 and 12 months, this yields 2020-01-15 to
        // 2021-01-15, then 2021-01-15 to 2021-06-01. If start is not before end, or the increment
        // is zero or negative, nothing is yielded.
        var end = start.AddMonths(incrementByMonth);
        if (end > endDate)
            end = endDate;

        while (start < end)
        {
            yield return new DateTimeRange(start, end);
            start = end;
            // Each step adds months to the previous end, not to startDate, so a clamped day stays
            // clamped: from 2021-01-31 by one month the ends are 2021-02-28, then 2021-03-28.
            end = start.AddMonths(incrementByMonth);
            if (end > endDate)
                end = endDate;
        }
    }

    public static IEnumerable<DateOnlyRange> GetRangeByMonth(DateOnly startDate, DateOnly endDate, int incrementByMonth = 12)
    {
        var start = startDate;
        var end = start.AddMonths(incrementByMonth);
        if (end > endDate)
            end = endDate;

        while (start < end)
        {
            yield return new DateOnlyRange(start, end);
            start = end;
            end = start.AddMonths(incrementByMonth);
            if (end > endDate)
                end = endDate;
        }
    }

    public static IEnumerable<DateTimeRange> GetRangeByDay(DateTime startDate, DateTime endDate, int increment = 1)
    {
        var start = startDate;
        // For example, 2024-03-01 to 2024-03-03 by one day yields two ranges, split at 2024-03-02.
        var end = start.AddDays(increment);
        if (end > endDate)
            end = endDate;

        while (start < end)
        {
            yield return new DateTimeRange(start, end);
            start = end;
            end = start.AddDays(increment);
            if (end > endDate)
                end = endDate;
        }
    }

    public static IEnumerable<DateOnlyRange> GetRangeByDay(DateOnly startDate, DateOnly endDate, int increment = 1)
    {
        var start = startDate;
        var end = start.AddDays(increment);
        if (end > endDate)
            end = endDate;

        while (start < end)
        {
            yield return new DateOnlyRange(start, end);
            start = end;
            end = start.AddDays(increment);
            if (end > endDate)
                end = endDate;
        }
    }
}
