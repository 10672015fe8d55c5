/*
 * Range over nullable decimal bounds; it adds nothing beyond forwarding its arguments to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class DecimalRange : Range<decimal?>
    {
        public DecimalRange(
            string fieldName,
            decimal? from,
            decimal? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
