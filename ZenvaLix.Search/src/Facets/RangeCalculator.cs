/*
 * Splits zero to a maximum price into consecutive range names whose width is the even share
 * rounded up to a multiple of precision.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Search.Facets
{
    public class RangeCalculator
    {
        public virtual List<Range> CalculateRanges(double maxPrice, uint precision, uint count)
        {
            var ranges = new List<Range>();
            if (maxPrice == 0)
                return ranges;

            var rangesize = (maxPrice / count);

            var roundRange = RoundToTenth(rangesize, precision);

            var start = 0;
            for (var i = 0; i < count; i++)
            {
                
                // start is read before += runs, so each name shows old and new bounds; maxPrice
                // 100, precision 50, count 4 gives "0 - 50", "50 - 100", "100 - 150", then breaks
                // early.
                var rangeDisplayName = $"{start} - {start += roundRange}";
                ranges.Add(new Range(rangeDisplayName));
                if (start > maxPrice)
                    break;
            }
            return ranges;
        }

        protected virtual int RoundToTenth(double num, uint precision)
        {
            return (int) (Math.Ceiling(num/precision)*precision);
        }
    }
}
