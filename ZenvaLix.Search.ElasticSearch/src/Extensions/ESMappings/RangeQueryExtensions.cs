/*
 * Each overload turns the range's bounds into the value type its query kind takes, then puts each
 * end into exactly one of that end's two properties and sets the other to null. Numbers become
 * doubles or longs, dates go through DateMath, and strings are used as they are.
 */
using System;
using System.Globalization;
using Nest;
using ZenvaLix.Search.Queries.Ranges;

namespace ZenvaLix.Search.ElasticSearch.Extensions.ESMappings
{
    /// <summary>
    /// Puts a range's bounds on a range query: a missing bound leaves that end open, and each bound is inclusive or exclusive
    /// as the range says.
    /// </summary>
    public static class RangeQueryExtensions
    {
        public static void SetBoundaries<T>(this NumericRangeQuery query, Range<T> range)
        {
            // Invariant culture fixes how string bounds are parsed: "1.5" reads as 1.5 whatever
            // the thread culture is. A bound that cannot be converted throws.
            var from = range.From == null ? (double?)null : Convert.ToDouble(range.From, CultureInfo.InvariantCulture);
            var to = range.To == null ? (double?)null : Convert.ToDouble(range.To, CultureInfo.InvariantCulture);
            // Both properties of each end are always written, so calling this again on the same
            // query leaves no stale bound. For example, From 5 with IncludeFrom true gives
            // GreaterThanOrEqualTo 5 and GreaterThan null.
            query.GreaterThan = range.IncludeFrom ? null : from;
            query.GreaterThanOrEqualTo = range.IncludeFrom ? from : null;
            query.LessThan = range.IncludeTo ? null : to;
            query.LessThanOrEqualTo = range.IncludeTo ? to : null;
        }

        public static void SetBoundaries<T>(this LongRangeQuery query, Range<T> range)
        {
            // Convert.ToInt64 rounds fractional bounds to the nearest even number, so 2.5 becomes
            // 2 and 3.5 becomes 4. A value outside the long range throws OverflowException.
            var from = range.From == null ? (long?)null : Convert.ToInt64(range.From, CultureInfo.InvariantCulture);
            var to = range.To == null ? (long?)null : Convert.ToInt64(range.To, CultureInfo.InvariantCulture);
            query.GreaterThan = range.IncludeFrom ? null : from;
            query.GreaterThanOrEqualTo = range.IncludeFrom ? from : null;
            query.LessThan = range.IncludeTo ? null : to;
            query.LessThanOrEqualTo = range.IncludeTo ? to : null;
        }

        public static void SetBoundaries(this DateRangeQuery query, Range<DateTime?> range)
        {
            DateMath from = range.From, to = range.To;
            query.GreaterThan = range.IncludeFrom ? null : from;
            query.GreaterThanOrEqualTo = range.IncludeFrom ? from : null;
            query.LessThan = range.IncludeTo ? null : to;
            query.LessThanOrEqualTo = range.IncludeTo ? to : null;
        }

        public static void SetBoundaries(this TermRangeQuery query, Range<string> range)
        {
            // String bounds are compared as terms in lexical order, so "10" sorts before "9".
            query.GreaterThan = range.IncludeFrom ? null : range.From;
            query.GreaterThanOrEqualTo = range.IncludeFrom ? range.From : null;
            query.LessThan = range.IncludeTo ? null : range.To;
            query.LessThanOrEqualTo = range.IncludeTo ? range.To : null;
        }
    }
}
