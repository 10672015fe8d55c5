// Part of the RavenDB client stand-in: document queries read as results (session.Advanced.LuceneQuery)
// and term suggestions (Suggest). Like the LINQ queries, they read the stored documents of the
// query's type directly; the index named only says where RavenDB would look.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Client.Internal;
using Raven.Client.Linq;

namespace Raven.Client.Document
{
    public partial class DocumentSession
    {
        public IDocumentQuery<T> LuceneQuery<T>(string indexName)
        {
            return new DocumentQuery<T>(this, DatabaseCommands, null, indexName, null, null, null, false);
        }
    }

    public partial class DocumentQuery<T>
    {
        /// <summary>The stored documents of type T that the query's clauses match, read when enumerated.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            var test = Internal.QueryText.Parse(QueryText);
            return theSession.Database.Collection(typeof(T))
                .Where(stored => test == null || test(stored.Data))
                .Select(stored => (T)stored.ToObject(typeof(T)))
                .ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Raven.Client
{
    public static class SuggestionExtensions
    {
        /// <summary>
        /// The words of the query's documents' Field (split at anything but letters and digits, lower
        /// case) whose similarity to Term (1 - Levenshtein distance / length of the longer word) is at
        /// least Accuracy, the most similar first, at most MaxSuggestions of them.
        /// </summary>
        public static SuggestionQueryResult Suggest<T>(this IRavenQueryable<T> queryable, SuggestionQuery query)
        {
            var term = (query.Term ?? string.Empty).ToLowerInvariant();
            var words = queryable.ToList()
                .SelectMany(item => FieldReader.Values(JToken.FromObject(item, InMemoryDatabase.Serializer), query.Field))
                .SelectMany(value => Words(FieldReader.Term(value)))
                .Distinct();

            return new SuggestionQueryResult
            {
                Suggestions = words.Select(word => new { word, similarity = Similarity(term, word) })
                    .Where(x => x.similarity >= query.Accuracy)
                    .OrderByDescending(x => x.similarity).ThenBy(x => x.word, StringComparer.Ordinal)
                    .Take(query.MaxSuggestions).Select(x => x.word).ToArray()
            };
        }

        static IEnumerable<string> Words(string text)
        {
            return new string((text ?? string.Empty).Select(c => char.IsLetterOrDigit(c) ? char.ToLowerInvariant(c) : ' ').ToArray())
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static float Similarity(string a, string b)
        {
            var distance = new int[a.Length + 1, b.Length + 1];
            for (var i = 0; i <= a.Length; i++) distance[i, 0] = i;
            for (var j = 0; j <= b.Length; j++) distance[0, j] = j;
            for (var i = 1; i <= a.Length; i++)
                for (var j = 1; j <= b.Length; j++)
                    distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
            var longer = Math.Max(a.Length, b.Length);
            return longer == 0 ? 1f : 1f - (float)distance[a.Length, b.Length] / longer;
        }
    }
}

namespace Raven.Abstractions.Data
{
    /// <summary>Only Levenshtein distances are measured.</summary>
    public enum StringDistanceTypes
    {
        Levenshtein
    }

    public class SuggestionQuery
    {
        public string Field { get; set; }

        public string Term { get; set; }

        public float Accuracy { get; set; }

        public int MaxSuggestions { get; set; }

        public StringDistanceTypes Distance { get; set; }

        /// <summary>Kept as set: the suggestions are ordered by similarity alone.</summary>
        public bool Popularity { get; set; }
    }

    public class SuggestionQueryResult
    {
        public string[] Suggestions { get; set; }
    }
}
