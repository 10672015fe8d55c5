/*
 * Range over nullable int bounds whose constructor simply forwards to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class Int32Range : Range<int?>
    {
        public Int32Range(
            string fieldName,
            int? from,
            int? to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
