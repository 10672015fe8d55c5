/*
 * Wraps one page of search results and a total count, and enumerates and indexes straight through
 * to the Results list. Each SearchCounter adds itself to a static list when created. The static
 * Hit method increments every counter in that list, and Dispose removes the counter and logs its
 * message template formatted with the hit count. SuggestionResultSet reuses the base with an empty
 * list and a total of zero so that it carries only suggestions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search
{
    [JsonObject]
    public class ResultSet<T> : IEnumerable<T>
    {
        public ResultSet(IList<T> results, uint totalCount)
        {
            Results = results;
            TotalCount = totalCount;
        }

        public IList<T> Results { get; set; }
        public uint TotalCount { get; set; }

        public T this[int index]
        {
            get { return Results[index]; }
            set { Results[index] = value; }
        }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return Results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    public class SearchCounter : IDisposable
    {
        private readonly ZenvaLix.Infrastructure.Logging.ILoggingService _log;
        private readonly string _messageTemplate;
        private uint _hits;

        /// <summary>
        /// This one plain List is shared by every counter, so while counters are nested, a single
        /// Hit counts toward each of them.
        /// </summary>
        internal static List<SearchCounter> AllCounters = new List<SearchCounter>();

        public SearchCounter(ZenvaLix.Infrastructure.Logging.ILoggingService log, string messageTemplate)
        {
            _log = log;
            _messageTemplate = messageTemplate;
            AllCounters.Add(this);
        }

        public uint Hits { get { return _hits; } }

        public void Increment()
        {
            _hits = Hits + 1;
        }

        public static void Hit()
        {
            // With two counters open, one Hit takes each of them from 0 to 1.
            AllCounters.ForEach(h => h.Increment());
        }

        public void Dispose()
        {
            AllCounters.Remove(this);
            _log.Log<uint>(string.Format(_messageTemplate, Hits));
        }
    }
      
    
 

    public class SuggestionResultSet<T> : ResultSet<T>
    {
        // uses an empty list so that results can't be created on this set, and get access to suggestions.
        public SuggestionResultSet(IEnumerable<string> suggestions) : base(new List<T>(), 0)
        {
            Suggestions = suggestions;
        }

        public IEnumerable<string> Suggestions { get; }
    }

}
