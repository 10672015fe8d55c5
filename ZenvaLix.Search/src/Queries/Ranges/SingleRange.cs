/*
 * Range over nullable float bounds; field, bounds and flags pass unchanged to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class SingleRange : Range<float?>
    {
        public SingleRange(
            string fieldName,
            float? from,
            float? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
