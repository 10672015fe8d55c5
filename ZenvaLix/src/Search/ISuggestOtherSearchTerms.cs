/*
 * Declares returning alternative search terms for a given term.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search
{
    public interface ISuggestOtherSearchTerms
    {
        IEnumerable<string> GetSuggestions(string term);
    }
}
