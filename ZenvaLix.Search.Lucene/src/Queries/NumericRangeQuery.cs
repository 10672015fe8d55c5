/*
 * Turns a range condition, held as expressions for both bounds and their inclusiveness, into a
 * Lucene range query shaped by the field's value type. GetNumericRangeQuery evaluates the
 * expressions on each call. Numeric types get numeric range queries, decimal and DateTime values
 * become string term ranges, and list or dictionary types recurse on their element or value type.
 */
using System;
using System.Linq.Expressions;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Lucene.Queries
{
  public class NumericRangeQuery : Query
  {
    public Expression MinValue { get; set; }
    public Expression MaxValue { get; set; }
    /// <summary>
    /// Left null, either inclusiveness flag counts as true, so ranges are closed by default.
    /// </summary>
    public Expression IncludeMin { get; set; }
    public Expression IncludeMax { get; set; }

    public Query GetNumericRangeQuery(string field, Type returnType)
    {
      var includeMin = (IncludeMin == null) || IncludeMin.EvaluateExpressionOrDefault<bool>();
      var includeMax = (IncludeMax == null) || IncludeMax.EvaluateExpressionOrDefault<bool>();

      switch (returnType)
      {
        // Short values share the 32-bit integer range query, so their bounds are evaluated as int.
        case Type t when t == typeof(short) || t == typeof(short?):
          return global::Lucene.Net.Search.NumericRangeQuery.NewInt32Range(field, MinValue.EvaluateExpressionOrDefault<int>(), MaxValue.EvaluateExpressionOrDefault<int>(), includeMin, includeMax);

        case Type t when t == typeof(int) || t == typeof(int?):
          return global::Lucene.Net.Search.NumericRangeQuery.NewInt32Range(field, MinValue.EvaluateExpressionOrDefault<int>(), MaxValue.EvaluateExpressionOrDefault<int>(), includeMin, includeMax);

        case Type t when t == typeof(long) || t == typeof(long?):
          return global::Lucene.Net.Search.NumericRangeQuery.NewInt64Range(field, MinValue.EvaluateExpressionOrDefault<long>(), MaxValue.EvaluateExpressionOrDefault<long>(), includeMin, includeMax);

        case Type t when t == typeof(float) || t == typeof(float?):
          return global::Lucene.Net.Search.NumericRangeQuery.NewSingleRange(field, MinValue.EvaluateExpressionOrDefault<float>(), MaxValue.EvaluateExpressionOrDefault<float>(), includeMin, includeMax);

        case Type t when t == typeof(double) || t == typeof(double?):
          return global::Lucene.Net.Search.NumericRangeQuery.NewDoubleRange(field, MinValue.EvaluateExpressionOrDefault<double>(), MaxValue.EvaluateExpressionOrDefault<double>(), includeMin, includeMax);

        case Type t when t == typeof(decimal) || t == typeof(decimal?):
          // Decimals become a term range over DecimalFormatter text, and a null field becomes the
          // empty field name.
          return TermRangeQuery.NewStringRange(field ?? "", DecimalFormatter.FormatDecimal(MinValue.EvaluateExpressionOrDefault<decimal>()), DecimalFormatter.FormatDecimal(MaxValue.EvaluateExpressionOrDefault<decimal>()), includeMin, includeMax);

        case Type t when t == typeof(DateTime) || t == typeof(DateTime?):
          // Dates are encoded by DateTools at millisecond resolution, whose strings sort in time
          // order.
          return TermRangeQuery.NewStringRange(field, DateTools.DateToString(MinValue.EvaluateExpressionOrDefault<DateTime>(), DateResolution.MILLISECOND), DateTools.DateToString(MaxValue.EvaluateExpressionOrDefault<DateTime>(), DateResolution.MILLISECOND), includeMin, includeMax);

        case Type t when t.IsList():
          // A generic list recurses with its first type argument, so List<int> yields an Int32
          // range.
          return GetNumericRangeQuery(field, t.GetGenericArguments()[0]);

        case Type t when t.IsDictionary():
          // Dictionaries recurse on the second type argument, the value type, so
          // Dictionary<string, long> yields an Int64 range.
          return GetNumericRangeQuery(field, t.GetGenericArguments()[1]);

        default:
          throw new NotSupportedException($"The type {returnType} is not supported for range matching");
      }
    }

    public override string ToString(string field)
    {
      return $"Numeric Partial: {field}";
    }
  }
}
