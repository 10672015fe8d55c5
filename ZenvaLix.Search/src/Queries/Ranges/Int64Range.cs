/*
 * Range over nullable long bounds whose constructor simply forwards to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class Int64Range : Range<long?>
    {
        public Int64Range(
            string fieldName,
            long? from,
            long? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
