/*
 * Builds a text report of indexing results: one line per index type with a count per status, then
 * one line per failed result with its id and error message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Search.Extensions
{
    public static class IndexResultSummaryExtensions
    {
        /// <summary>
        /// Counts the results per index and status, then lists each failed item with its error.
        /// </summary>
        public static string Summarize(this IEnumerable<IndexResult> results)
        {
            // Materialized once because the results are walked twice below.
            var resultList = results.ToList();
            var summary = new StringBuilder();

            // Grouped by runtime type name, so indexes of one type share a line; two errors give
            // "Name: 2 Error".
            foreach (var resultsOfIndex in resultList.GroupBy(r => r.Index.GetType().Name))
            {
                summary.AppendLine($"{resultsOfIndex.Key}: " + string.Join(", ",
                    resultsOfIndex.GroupBy(r => r.StatusCode).Select(status => $"{status.Count()} {status.Key}")));
            }

            foreach (var failed in resultList.Where(r => r.StatusCode == StatusCode.Error))
            {
                summary.AppendLine($"{failed.Index.GetType().Name} {failed.Id}: {failed.ErrorMessage}");
            }

            return summary.ToString();
        }
    }
}
