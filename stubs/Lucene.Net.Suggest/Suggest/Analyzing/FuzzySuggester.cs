// Stand-in for Lucene.Net.Suggest's FuzzySuggester, kept in memory: an entry is suggested when its analysed form begins
// with the analysed key, the first letter exact and, from three letters on, one edit (insertion, deletion, substitution
// or transposition) allowed, as the real one's defaults do; heaviest first.
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Search.Spell;
using Lucene.Net.Util.Automaton;

namespace Lucene.Net.Search.Suggest.Analyzing
{
    public class FuzzySuggester : Lookup
    {
        private readonly Analyzer _analyzer;
        private List<(string Surface, string Analyzed, long Weight)> _entries = new List<(string, string, long)>();

        public FuzzySuggester(Analyzer analyzer)
        {
            _analyzer = analyzer;
        }

        public void Build(LuceneDictionary dictionary)
        {
            _entries = dictionary.Entries()
                .Select(entry => (entry.Key, string.Join(" ", Analyze(_analyzer, entry.Key)), entry.Value))
                .ToList();
        }

        public IList<LookupResult> DoLookup(string key, bool onlyMorePopular, int num)
        {
            var analyzed = string.Join(" ", Analyze(_analyzer, key));
            if (analyzed.Length == 0)
            {
                return new List<LookupResult>();
            }

            var maxEdits = analyzed.Length >= 3 ? 1 : 0;
            var automaton = BasicOperations.Concatenate(new List<Automaton>
            {
                BasicAutomata.MakeString(analyzed.Substring(0, 1)),
                new LevenshteinAutomata(analyzed.Substring(1), true).ToAutomaton(maxEdits),
                BasicAutomata.MakeAnyString()
            });
            var matcher = new CharacterRunAutomaton(automaton);

            return _entries
                .Where(entry => matcher.Run(entry.Analyzed))
                .OrderByDescending(entry => entry.Weight)
                .Take(num)
                .Select(entry => new LookupResult(entry.Surface, entry.Weight))
                .ToList();
        }
    }
}
