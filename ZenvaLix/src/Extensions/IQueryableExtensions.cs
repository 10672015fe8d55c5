/*
 * Turns a comma-separated sort string into a System.Linq.Dynamic.Core OrderBy on the query, where
 * a leading minus on a field means descending order. A null sort string returns the query
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace ZenvaLix.Extensions
{
  public static class IQueryableExtensions
  {
    public static IQueryable<T> ApplySort<T>(this IQueryable<T> source, string strSort)
    {
      if (source == null)
      {
        throw new ArgumentException("Data source is null", "source");
      }

      if (strSort == null)
      {
        return source;
      }

      // Example: "name,-created" builds "name,created descending," and the final step then drops
      // the trailing comma.
      string[] sortFields = strSort.Split(new char[1]
      {
        ','
      });
      string sortExpression = string.Empty;

      foreach (string sortField in sortFields)
      {
        if (sortField.StartsWith("-"))
        {
          sortExpression = sortExpression + sortField.Remove(0, 1) + " descending" + ",";
        }
        else
        {
          sortExpression = sortExpression + sortField + ",";
        }
      }

      if (!string.IsNullOrWhiteSpace(sortExpression))
      {
        // Removing the last character strips the comma that the loop appends after every field.
        source = DynamicQueryableExtensions.OrderBy(source, sortExpression.Remove((((IEnumerable<char>) sortExpression).Count() - 1)));
      }
        
      return source;
    }
  }
}
