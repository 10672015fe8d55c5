/*
 * Maps language codes through a supplied dictionary and passes through any code that has no entry.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Infrastructure.Globalization
{
    public class LanguageCodeMapper : ILanguageCodeMapper
    {
        private readonly IDictionary<string, string> _map;

        public LanguageCodeMapper(IDictionary<string, string> map)
        {
            _map = map;
        }

        public string Convert(string languageCode)
        {
            // Matching follows the dictionary's own key comparer; for example, a code with no
            // entry, such as "xx", comes back unchanged.
            return _map.ContainsKey(languageCode) ? _map[languageCode] : languageCode;
        }
    }
}
