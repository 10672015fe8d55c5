// Stand-in for Lucene.Net.Suggest's Lucene.Net.Search.Spell.LuceneDictionary: the terms of one field of an index,
// as the source a suggester is built from.
using System.Collections.Generic;
using Lucene.Net.Index;

namespace Lucene.Net.Search.Spell
{
    public class LuceneDictionary
    {
        private readonly IndexReader _reader;
        private readonly string _field;

        public LuceneDictionary(IndexReader reader, string field)
        {
            _reader = reader;
            _field = field;
        }

        /// <summary>
        /// Every term of the field in term order, each of weight 1; none when the field is not in the index.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, long>> Entries()
        {
            var terms = MultiFields.GetTerms(_reader, _field);
            if (terms == null) yield break;
            var termsEnum = terms.GetEnumerator();
            while (termsEnum.MoveNext())
            {
                yield return new KeyValuePair<string, long>(termsEnum.Term.Utf8ToString(), 1);
            }
        }
    }
}
