// Stand-in for Lucene.Net.Suggest's AnalyzingInfixSuggester: the suggestions are a Lucene index in the given directory,
// one document per suggestion ("text" analysed, "exacttext" stored, "weight" as a numeric doc value); a lookup matches
// the analysed terms of the key anywhere in a suggestion, the last term as a prefix, heaviest first.
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search.Spell;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace Lucene.Net.Search.Suggest.Analyzing
{
    public class AnalyzingInfixSuggester : Lookup, IDisposable
    {
        private readonly LuceneVersion _matchVersion;
        private readonly Directory _directory;
        private readonly Analyzer _analyzer;

        public AnalyzingInfixSuggester(LuceneVersion matchVersion, Directory dir, Analyzer analyzer)
        {
            _matchVersion = matchVersion;
            _directory = dir;
            _analyzer = analyzer;
        }

        /// <summary>
        /// Replaces the suggestions in the directory with the entries of the dictionary.
        /// </summary>
        public void Build(LuceneDictionary dictionary)
        {
            var config = new IndexWriterConfig(_matchVersion, _analyzer) { OpenMode = OpenMode.CREATE };
            using (var writer = new IndexWriter(_directory, config))
            {
                foreach (var entry in dictionary.Entries())
                {
                    writer.AddDocument(new Document
                    {
                        new TextField("text", entry.Key, Field.Store.NO),
                        new StringField("exacttext", entry.Key, Field.Store.YES),
                        new NumericDocValuesField("weight", entry.Value)
                    });
                }
            }
        }

        /// <summary>
        /// With allTermsRequired every term of the key must match, else any one; nothing was built yet gives no
        /// suggestions. Highlighting is not done.
        /// </summary>
        public IList<LookupResult> DoLookup(string key, int num, bool allTermsRequired, bool doHighlight)
        {
            var results = new List<LookupResult>();
            var terms = Analyze(_analyzer, key);
            if (terms.Count == 0 || num <= 0 || !DirectoryReader.IndexExists(_directory))
            {
                return results;
            }

            var occur = allTermsRequired ? Occur.MUST : Occur.SHOULD;
            var query = new BooleanQuery();
            for (var i = 0; i < terms.Count; i++)
            {
                var term = new Term("text", terms[i]);
                query.Add(i == terms.Count - 1 ? (Query)new PrefixQuery(term) : new TermQuery(term), occur);
            }

            using (var reader = DirectoryReader.Open(_directory))
            {
                var searcher = new IndexSearcher(reader);
                var hits = searcher.Search(query, null, num, new Sort(new SortField("weight", SortFieldType.INT64, true)));
                results.AddRange(hits.ScoreDocs.Select(hit =>
                    new LookupResult(searcher.Doc(hit.Doc).Get("exacttext"), Convert.ToInt64(((FieldDoc)hit).Fields[0]))));
            }
            return results;
        }

        public void Dispose()
        {
        }
    }
}
