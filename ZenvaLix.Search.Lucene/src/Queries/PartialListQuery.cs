/*
 * Expands a list of values into a Lucene query that matches a field equal to any one of them.
 * GetListQuery adds one sub-query per value as a SHOULD clause of a BooleanQuery. GetQuery picks
 * the sub-query shape from the list's generic element type. ValuesList must be set before
 * GetListQuery is called.
 */
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using System.Collections;

namespace ZenvaLix.Search.Lucene.Queries
{

    public class PartialListQuery : Query
    {   
        public IList ValuesList
        {
            get; set;
        }

        /// <summary>
        /// For values [3, 7] on an int list the result is field:[3 TO 3] OR field:[7 TO 7]. An
        /// empty list gives a BooleanQuery with no clauses.
        /// </summary>
        public Query GetListQuery(string fieldName)
        {
            var query = new BooleanQuery();
            foreach (var val in ValuesList)
            {

                var subQuery = GetQuery(fieldName, val);
                query.Add(subQuery, Occur.SHOULD);
            }

            return query;
        }

        private Query GetQuery(string fieldName, object fieldValue)
        {
            // The element type comes from the list's first generic argument, so ValuesList must be
            // a generic list type. A non-generic IList has no generic arguments, and indexing [0]
            // throws.
            var listType = ValuesList.GetType().GetGenericArguments()[0];

            // A short value is queried as a 32-bit int, the same as an int, with lower and upper
            // bound equal so that only that exact number matches.
            if (listType == typeof(short) || listType == typeof(short?))
            {
                return NumericRangeQuery.NewInt32Range(fieldName, System.Convert.ToInt32(fieldValue), System.Convert.ToInt32(fieldValue), true, true);
            }
            if (listType == typeof(int) || listType == typeof(int?))
            {
                return NumericRangeQuery.NewInt32Range(fieldName, System.Convert.ToInt32(fieldValue), System.Convert.ToInt32(fieldValue), true, true);
            }
            if (listType == typeof(long) || listType == typeof(long?))
            {
                return NumericRangeQuery.NewInt64Range(fieldName, System.Convert.ToInt64(fieldValue), System.Convert.ToInt64(fieldValue), true, true);
            }
            if (listType == typeof(float) || listType == typeof(float?))
            {
                return NumericRangeQuery.NewSingleRange(fieldName, System.Convert.ToSingle(fieldValue), System.Convert.ToSingle(fieldValue), true, true);
            }
            if (listType == typeof(double) || listType == typeof(double?))
            {
                return NumericRangeQuery.NewDoubleRange(fieldName, System.Convert.ToDouble(fieldValue), System.Convert.ToDouble(fieldValue), true, true);
            }
            if (listType == typeof(decimal) || listType == typeof(decimal?))
            {
                // A decimal goes through DecimalFormatter, so both bounds are the same formatted
                // string. Here alone a null field name is replaced by an empty string.
                return TermRangeQuery.NewStringRange(fieldName ?? "", DecimalFormatter.FormatDecimal(System.Convert.ToDecimal(fieldValue)), DecimalFormatter.FormatDecimal(System.Convert.ToDecimal(fieldValue)), true, true);
            }
            if (listType == typeof(System.DateTime) || listType == typeof(System.DateTime?))
            {
                // A date is compared as a DateTools string at millisecond resolution, so only
                // values equal to the millisecond match.
                return TermRangeQuery.NewStringRange(fieldName, DateTools.DateToString(System.Convert.ToDateTime(fieldValue), DateTools.Resolution.MILLISECOND), DateTools.DateToString(System.Convert.ToDateTime(fieldValue), DateTools.Resolution.MILLISECOND), true, true);
            }

            // Any other element type, such as string, falls back to an exact term on the value's
            // ToString text.
            return new TermQuery(new Term(fieldName, fieldValue.ToString()));
        }

        public override string ToString(string field)
        {
            return "Partial List Query: " + field;
        }
    }
}
