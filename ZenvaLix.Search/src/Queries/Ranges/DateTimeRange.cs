/*
 * Range over nullable DateTime values that only forwards field, bounds and inclusion flags, so
 * either bound may be null.
 */
using System;

namespace ZenvaLix.Search.Queries.Ranges
{
    public class DateTimeRange : Range<DateTime?>
    {
        public DateTimeRange(
            string fieldName,
            DateTime? from,
            DateTime? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
