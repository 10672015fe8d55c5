/*
 * Range over string bounds, which may be null, forwarding every argument unchanged to Range.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class StringRange : Range<string>
    {
        public StringRange(
            string fieldName,
            string from,
            string to,
            bool includeFrom,
            bool includeTo
        ) : base(fieldName, from, to, includeFrom, includeTo)
        {
        }
    }
}
