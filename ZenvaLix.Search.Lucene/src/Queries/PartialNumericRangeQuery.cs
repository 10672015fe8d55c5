/*
 * Turns stored bound expressions into a Lucene range query on a field, choosing the query kind
 * from the field's CLR type. Integral and floating types give a NumericRangeQuery, and decimal and
 * DateTime give string term ranges. Lists and dictionaries recurse on their element or value type.
 */
using System;
using System.Linq.Expressions;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Lucene.Queries
{
	public class PartialNumericRangeQuery : Query
	{
		public Expression MinValue { get; set; }
		public Expression MaxValue { get; set; }
		public Expression IncludeMin { get; set; }
		public Expression IncludeMax { get; set; }

		public Query GetNumericRangeQuery(string field, Type returnType)
		{
			// A missing inclusion expression means an inclusive bound.
			var includeMin = IncludeMin?.EvaluateExpressionOrDefault<bool>() ?? true;
			var includeMax = IncludeMax?.EvaluateExpressionOrDefault<bool>() ?? true;

			// Each case accepts both the plain and the nullable type.
			switch (returnType)
			{
				case System.Type type when (type == typeof(short) || type == typeof(short?)):
					return NumericRangeQuery.NewInt32Range(field, MinValue.EvaluateExpressionOrDefault<int>(), MaxValue.EvaluateExpressionOrDefault<int>(), includeMin, includeMax);
				case System.Type type when (type == typeof(int) || type == typeof(int?)):
					return NumericRangeQuery.NewInt32Range(field, MinValue.EvaluateExpressionOrDefault<int>(), MaxValue.EvaluateExpressionOrDefault<int>(), includeMin, includeMax);
				case System.Type type when (type == typeof(long) || type == typeof(long?)):
					return NumericRangeQuery.NewInt64Range(field, MinValue.EvaluateExpressionOrDefault<long>(), MaxValue.EvaluateExpressionOrDefault<long>(), includeMin, includeMax);
				case System.Type type when (type == typeof(float) || type == typeof(float?)):
					return NumericRangeQuery.NewSingleRange(field, MinValue.EvaluateExpressionOrDefault<float>(), MaxValue.EvaluateExpressionOrDefault<float>(), includeMin, includeMax);
				case System.Type type when (type == typeof(double) || type == typeof(double?)):
					return NumericRangeQuery.NewDoubleRange(field, MinValue.EvaluateExpressionOrDefault<double>(), MaxValue.EvaluateExpressionOrDefault<double>(), includeMin, includeMax);
				case System.Type type when (type == typeof(decimal) || type == typeof(decimal?)):
					// Decimals are compared as DecimalFormatter strings, so range order follows
					// the order of those strings.
					return TermRangeQuery.NewStringRange(field ?? "", DecimalFormatter.FormatDecimal(MinValue.EvaluateExpressionOrDefault<decimal>()), DecimalFormatter.FormatDecimal(MaxValue.EvaluateExpressionOrDefault<decimal>()), includeMin, includeMax);
				case System.Type type when (type == typeof(DateTime) || type == typeof(DateTime?)):
					// DateTools strings at millisecond resolution are fixed-width digits from year
					// to millisecond, so their text order matches time order.
					return TermRangeQuery.NewStringRange(field, DateTools.DateToString(MinValue.EvaluateExpressionOrDefault<DateTime>(), DateTools.Resolution.MILLISECOND), DateTools.DateToString(MaxValue.EvaluateExpressionOrDefault<DateTime>(), DateTools.Resolution.MILLISECOND), includeMin, includeMax);
				//Need to handle for lists where the return type is left as a generic list<T> and T should be used as returnType in GetDefaultNumericRange.
				case System.Type type when type.IsList():
					// Uses the first generic argument, so a List<int> field is handled as int and
					// gives an Int32 range.
					return GetNumericRangeQuery(field, type.GetGenericArguments()[0]);
				case System.Type type when type.IsDictionary():
					// Uses the second generic argument, the value type, so Dictionary<string,
					// double> gives a double range; the bounds and inclusion flags are evaluated
					// again on each recursion.
					return GetNumericRangeQuery(field, type.GetGenericArguments()[1]); //Uses the IDictionary values/generic one.
				default:
					// Reached for types with no case above, including a list whose element type
					// has none.
					throw new NotSupportedException($"The type {returnType} is not supported for range matching");
			}
		}

		public override string ToString(string field)
		{
			return "Numeric Partial: " + field;
		}
	}
}
