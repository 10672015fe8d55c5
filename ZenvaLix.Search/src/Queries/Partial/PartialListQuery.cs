/*
 * Turns a list of values into one composite query where each value becomes a Should clause.
 * Numeric and DateTime element types become single-value ranges inclusive at both ends, and any
 * other type becomes a term query on the value's string form. An empty list yields a lone MustNot
 * clause over an all-documents query, so the result excludes every document rather than matching
 * all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvaLix.Search.Queries.Ranges;

namespace ZenvaLix.Search.Queries.Partial
{
    public class PartialListQuery : PartialQuery
    {
        public IList ValuesList { get; set; }

        /// <summary>
        /// A null ValuesList makes the foreach throw NullReferenceException; clause order follows
        /// list order.
        /// </summary>
        public Query GetListQuery(string fieldName)
        {
            var query = new CompositeQuery();
            foreach (var value in ValuesList)
            {
                Query listQuery = GetQuery(fieldName, value);
                query.Add(listQuery, Occur.Should);
            }

            if (query.Clauses.Count == 0)
            {
                var allDocsQuery = new AllDocsQuery();
                query.Add(allDocsQuery, Occur.MustNot);
            }

            return query;
        }

        /// <summary>
        /// The element type comes from the runtime list's first generic argument, so
        /// List&lt;long&gt; picks Int64Range, while a non-generic list such as ArrayList has no
        /// generic arguments and the index throws IndexOutOfRangeException. Types matched by no
        /// branch, such as string or an enum, fall through to the TermQuery built from ToString.
        /// </summary>
        private Query GetQuery(string fieldName, object fieldValue)
        {
            var listType = ValuesList.GetType().GetGenericArguments()[0];
            if (listType != null)
            {
                // Int16 values widen into an Int32Range, so short 7 becomes Int32Range(field, 7,
                // 7, true, true). A null element in a nullable list converts to 0 here, because
                // Convert returns 0 for null.
                if (listType == typeof(Int16) || listType == typeof(Int16?))
                {
                    return new Int32Range(fieldName, Convert.ToInt32(fieldValue), Convert.ToInt32(fieldValue), true, true);
                }

                if (listType == typeof(Int32) || listType == typeof(Int32?))
                {
                    return new Int32Range(fieldName, Convert.ToInt32(fieldValue), Convert.ToInt32(fieldValue), true, true);
                }

                if (listType == typeof(Int64) || listType == typeof(Int64?))
                {

                    return new Int64Range(fieldName, Convert.ToInt64(fieldValue), Convert.ToInt64(fieldValue), true, true);
                }

                if (listType == typeof(Single) || listType == typeof(Single?))
                {
                    return new SingleRange(fieldName, Convert.ToSingle(fieldValue), Convert.ToSingle(fieldValue), true, true);
                }

                if (listType == typeof(Double) || listType == typeof(Double?))
                {
                    return new DoubleRange(fieldName, Convert.ToDouble(fieldValue), Convert.ToDouble(fieldValue), true, true);
                }

                if (listType == typeof(decimal) || listType == typeof(Decimal?))
                {
                    // Only the decimal branch replaces a null field name with an empty string.
                    return new DecimalRange(fieldName ?? "", Convert.ToDecimal(fieldValue), Convert.ToDecimal(fieldValue), true, true);
                }

                if (listType == typeof(DateTime) || listType == typeof(DateTime?))
                {
                    return new DateTimeRange(fieldName, Convert.ToDateTime(fieldValue), Convert.ToDateTime(fieldValue), true, true);
                }
            }
            // Fallback use basic term Term query.
            return new TermQuery(fieldName, fieldValue.ToString());
        }
    }
}
