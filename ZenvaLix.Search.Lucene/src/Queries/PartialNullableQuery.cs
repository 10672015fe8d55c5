/*
 * Builds a Lucene query that tests a field against Value or for having any value, chosen by the
 * field's CLR type. Numeric and date types become an exact single-value range and other types a
 * wildcard on any term, each required or excluded inside a BooleanQuery.
 */
using System;
using System.Linq.Expressions;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Lucene.Queries
{
	public class PartialNullableQuery : Query
	{
		public object Value { get; set; }
		public System.Type Type { get; set; }

		public Query GetNullableQuery(string field, ExpressionType expressionType)
		{
			// Only an equality with a non-null Value makes the clause required; every other
			// operator, and a null Value, make it prohibited.
			var occur = (expressionType == ExpressionType.Equal && this.Value != null)
				? Occur.MUST
				: Occur.MUST_NOT;

			var query = new BooleanQuery();

			// A BooleanQuery with only prohibited clauses matches nothing, so all documents are
			// added first and the exclusion is taken from them.
			if (occur == Occur.MUST_NOT )
			{
				query.Add(new MatchAllDocsQuery(), Occur.MUST);
			}

			// With a null Value both bounds are null, which leaves the range open so it matches
			// any value; for Equal with null this keeps only documents without the field. For
			// Equal with 5 on int, the range is 5 to 5 inclusive and required.
			if (this.Type.IsNumericOrDateTime())
			{
				Query rangeQuery;
				switch (this.Type)
				{
					case System.Type type when (type == typeof(short) || type == typeof(short?)):
						// Value must be a boxed short or null, since unboxing another numeric type
						// throws InvalidCastException; each case below has the same rule for its
						// own type.
						rangeQuery = NumericRangeQuery.NewInt32Range(field, (int?)(short?)this.Value, (int?)(short?)this.Value, true, true);
						break;
					case System.Type type when (type == typeof(int) || type == typeof(int?)):
						rangeQuery = NumericRangeQuery.NewInt32Range(field, (int?)this.Value, (int?)this.Value, true, true);
						break;
					case System.Type type when (type == typeof(long) || type == typeof(long?)):
						rangeQuery = NumericRangeQuery.NewInt64Range(field, (long?)this.Value, (long?)this.Value, true, true);
						break;
					case System.Type type when (type == typeof(float) || type == typeof(float?)):
						rangeQuery = NumericRangeQuery.NewSingleRange(field, (float?)this.Value, (float?)this.Value, true, true);
						break;
					case System.Type type when (type == typeof(double) || type == typeof(double?)):
						rangeQuery = NumericRangeQuery.NewDoubleRange(field, (double?)this.Value, (double?)this.Value, true, true);
						break;
					case System.Type type when (type == typeof(decimal) || type == typeof(decimal?)):
						var decimalTerm = this.Value == null ? null : DecimalFormatter.FormatDecimal((decimal)this.Value);
						rangeQuery = TermRangeQuery.NewStringRange(field ?? "", decimalTerm, decimalTerm, true, true);
						break;
					case System.Type type when (type == typeof(DateTime) || type == typeof(DateTime?)):
						var dateTerm = this.Value == null ? null : DateTools.DateToString((DateTime)this.Value, DateTools.Resolution.MILLISECOND);
						rangeQuery = TermRangeQuery.NewStringRange(field, dateTerm, dateTerm, true, true);
						break;
					default:
						throw new NotSupportedException($"The type {this.Type} is not supported for range matching");
				}
				query.Add(rangeQuery, occur);
			} else
			{
				// Matches any term in the field, so for these types only presence is tested, not
				// Value itself.
				var wildcardQuery = new WildcardQuery(new Term(field, '*'.ToString()));
				query.Add(wildcardQuery, occur);
			}

			return query;
		}

		public override string ToString(string field)
		{
			return "Partial Nullable: " + field;
		}
	}
}
