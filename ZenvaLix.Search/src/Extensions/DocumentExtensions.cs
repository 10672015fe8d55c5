/*
 * Lets callers probe a Lucene document for a named field in Try style, returning the field when
 * found.
 */
using Lucene.Net.Documents;
using Lucene.Net.Index;

namespace ZenvaLix.Search.Extensions
{
    public static class DocumentExtensions
    {
        public static bool TryGetField(this Document documet, string fieldName, out IIndexableField field)
        {
            field = documet.GetField(fieldName);
            return field != null;
        }
    }
}
