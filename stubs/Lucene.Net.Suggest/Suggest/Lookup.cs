// Stand-in for Lucene.Net.Suggest's Lucene.Net.Search.Suggest.Lookup: the base of the suggesters and their result.
using System.Collections.Generic;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.TokenAttributes;

namespace Lucene.Net.Search.Suggest
{
    public abstract class Lookup
    {
        public sealed class LookupResult
        {
            public LookupResult(string key, long value)
            {
                Key = key;
                Value = value;
            }

            public string Key { get; }

            public long Value { get; }
        }

        /// <summary>
        /// The terms the analyzer makes of a text, in order.
        /// </summary>
        protected static List<string> Analyze(Analyzer analyzer, string text)
        {
            var terms = new List<string>();
            using (var stream = analyzer.GetTokenStream("text", new StringReader(text ?? "")))
            {
                var term = stream.AddAttribute<ICharTermAttribute>();
                stream.Reset();
                while (stream.IncrementToken())
                {
                    terms.Add(term.ToString());
                }
                stream.End();
            }
            return terms;
        }
    }
}
