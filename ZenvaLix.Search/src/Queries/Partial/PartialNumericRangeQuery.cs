/*
 * Builds a typed range query from two bound expressions and a target type. Each bound is evaluated
 * for that type. A switch then picks the matching range class and passes the inclusion flags
 * through. List and dictionary types recurse into their element or value type, and any other type
 * throws NotSupportedException.
 */
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Queries.Ranges;

namespace ZenvaLix.Search.Queries.Partial
{
    public class PartialNumericRangeQuery : PartialQuery
    {
        public Expression MinValue { get; set; }
        public Expression MaxValue { get; set; }
        public bool IncludeMin { get; set; }
        public bool IncludeMax { get; set; }

        public Query GetNumericRangeQuery(string field, System.Type returnType)
        {
            var lower = MinValue.EvaluateExpressionOrDefault(returnType);
            var upper = MaxValue.EvaluateExpressionOrDefault(returnType);

            // The var patterns also match a null type; a null type passes every guard and reaches
            // default.
            switch (returnType)
            {
                case var t when t == typeof(short) || t == typeof(short?):
                    return new Int16Range(field, (short?)lower, (short?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(int) || t == typeof(int?):
                    return new Int32Range(field, (int?)lower, (int?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(long) || t == typeof(long?):
                    return new Int64Range(field, (long?)lower, (long?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(float) || t == typeof(float?):
                    return new SingleRange(field, (float?)lower, (float?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(double) || t == typeof(double?):
                    return new DoubleRange(field, (double?)lower, (double?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(decimal) || t == typeof(decimal?):
                    return new DecimalRange(field, (decimal?)lower, (decimal?)upper, IncludeMin, IncludeMax);
                case var t when t == typeof(System.DateTime) || t == typeof(System.DateTime?):
                    return new DateTimeRange(field, (System.DateTime?)lower, (System.DateTime?)upper, IncludeMin, IncludeMax);
                // The recursive call evaluates both bounds again with the element type, so
                // List<int> ends as an Int32Range, and the bounds evaluated for the list type are
                // discarded.
                case var t when t != null && t.IsList():
                    // List transform into the elements
                    return GetNumericRangeQuery(field, returnType.GetGenericArguments()[0]);
			    // Dictionary values sit at generic argument 1, so Dictionary<string, double>
			    // yields a DoubleRange over the values.
			    case var t when t != null && t.IsDictionary():
				    // Dictionary transform into the values
				    return GetNumericRangeQuery(field, returnType.GetGenericArguments()[1]);
                default:
                    throw new System.NotSupportedException(string.Format("The type {0} is not supported for range matching", returnType));
            };
        }
    }
}
