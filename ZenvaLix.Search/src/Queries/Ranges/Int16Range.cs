/*
 * Range over nullable short bounds; all five constructor arguments go unchanged to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class Int16Range : Range<short?>
    {
        public Int16Range(
            string fieldName,
            short? from,
            short? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
