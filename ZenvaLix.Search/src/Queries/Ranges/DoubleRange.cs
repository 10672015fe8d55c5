/*
 * Range over nullable double bounds, passing field, bounds and inclusion flags straight to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class DoubleRange : Range<double?>
    {
        public DoubleRange(
            string fieldName,
            double? from,
            double? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
