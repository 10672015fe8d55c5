/*
 * Translates LINQ expression trees written against T into search Query objects, using the index
 * definition to look up field types. CompileExpression yields a (Query, Operator) pair per
 * sub-expression, often a fragment that carries only a field name or only a value. Merge pairs a
 * field-bearing fragment with a value-bearing one to form a concrete query.
 * CombineBinaryExpression joins two compiled sides into a CompositeQuery, and the numeric helpers
 * turn comparison operators into range bounds. Order-by expressions are resolved separately into a
 * field and sub-field name pair.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;
using ZenvaLix.Search.Queries;
using ZenvaLix.Search.Queries.Partial;
using Operator = ZenvaLix.Search.Queries.Operator;

namespace ZenvaLix.Search
{
    public partial class SearchCompiler<T> where T : class
    {
        #region Constructors

        public SearchCompiler(IIndexDefinition indexDefinition)
        {
            // Kept for GenerateUserDefinedPropertiesQuery, which asks it for a field's declared
            // type.
            _indexDefinition = indexDefinition;
        }

        #endregion Constructors

        protected readonly IIndexDefinition _indexDefinition;

        /// <summary>
        /// Walks the expression down to a (FieldName, SubFieldName) pair. A lambda is unwrapped to
        /// its body. A dictionary indexer recurses into the dictionary object and keeps that
        /// result's second element as the field name. For example, x =&gt; x.Props["color"] yields
        /// ("Props", "color"). A Model indexer yields (null, key), and a plain member access yields
        /// (null, memberName). Any other shape throws NotSupportedException.
        /// </summary>
        public (string FieldName, string SubFieldName) CompileOrderByExpression(Expression expression)
        {
            switch (expression)
            {
                case LambdaExpression lambdaExpression:
                    return CompileOrderByExpression(lambdaExpression.Body);
                case MethodCallExpression methodCallExpression when methodCallExpression.Method.DeclaringType.IsDictionary():
                    {
                        // The dictionary object is expected to be a member access, whose name
                        // comes back in the second slot, so the first slot is discarded.
                        var (_, fieldName) = CompileOrderByExpression(methodCallExpression.Object);

                        // The first argument is the dictionary key, evaluated to a string rather
                        // than read as a literal node.
                        var subFieldName = methodCallExpression.Arguments[0].EvaluateExpressionOrDefault<string>();

                        return (fieldName, subFieldName);
                    }
                // get_Item is the CLR accessor name of a default indexer, and the Object check
                // rules out static calls, so this matches instance indexing such as model["key"].
                case MethodCallExpression methodCallExpression
                     when methodCallExpression.Object != null &&
                          methodCallExpression.Method.DeclaringType == typeof(Model) &&
                          methodCallExpression.Method.Name == "get_Item":
                    {
                        var subFieldName = methodCallExpression.Arguments[0].EvaluateExpressionOrDefault<string>();

                        // No owning field here: the key alone names the sort field.
                        return (null, subFieldName);
                    }
                case MemberExpression memberExpression:
                    return (null, memberExpression.Member.Name);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds a dotted field name for dictionary access. The dictionary object compiles to a
        /// query with a FieldName, and the key argument must compile to a PartialQuery, since the
        /// cast throws otherwise. For example, field "Props" and key value "color" give
        /// "Props.color". The result's ReturnType is the indexer's result type.
        /// </summary>
        protected virtual Query GenerateDictionaryPartialQuery(MethodCallExpression expression)
        {
            var query = CompileExpression(expression.Object).Item1;

            var partialQuery = (PartialQuery)CompileExpression(expression.Arguments[0]).Item1;

            if (query.FieldName.HasValue())
            {
                return new PartialQuery
                {
                    FieldName = string.Format("{0}.{1}", query.FieldName, partialQuery.FieldValue),
                    ReturnType = expression.Type
                };
            }

            // Reached when the dictionary object compiled to a query with no field name.
            throw new NotSupportedException(
                $"When matching query expression {expression}, the name of the dictionary variable was expected.");
        }

        protected virtual bool HasNoPositiveTerms(Query q)
        {
            // True only for a CompositeQuery whose clauses are all MustNot. Because All is true on
            // an empty sequence, an empty composite also counts as having no positive terms.
            return q is CompositeQuery compositeQuery && compositeQuery.Clauses.All(c => c.Occur == Occur.MustNot);
        }

        /// <summary>
        /// Resolves a user-defined property to a field fragment. For a method call the property
        /// name comes from the first argument, and for a member access from the object the member
        /// is read on. That fragment's FieldValue becomes the field name.
        /// </summary>
        protected virtual Query GenerateUserDefinedPropertiesQuery(Expression expression)
        {
            PartialQuery partialQuery;

            switch (expression)
            {
                case MethodCallExpression callExpression:
                    partialQuery = (PartialQuery)CompileExpression(callExpression.Arguments[0]).Item1;
                    break;

                case MemberExpression memberExpression:
                    partialQuery = (PartialQuery)CompileExpression(memberExpression.Expression).Item1;
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Prefers the type registered in the index definition for that field, and falls back
            // to the expression's own type when no definition is found.
            var returnType =
                _indexDefinition.GetFieldDefinition(partialQuery.FieldValue.ToString())?.Type
                    ?? expression.Type;

            return new PartialQuery {FieldName = $"{partialQuery.FieldValue}", ReturnType = returnType};
        }

        /// <summary>
        /// Compiles both operands and adds each as a clause. Each side's Operator is converted to
        /// an Occur according to this node's type, for example AndAlso or OrElse.
        /// </summary>
        protected virtual Query CombineBinaryExpression(BinaryExpression e)
        {
            var left = CompileExpression(e.Left);
            var right = CompileExpression(e.Right);

            var q = new CompositeQuery
            {
                {left.Item1, left.Item2.ToOccur(e.NodeType)},
                {right.Item1, right.Item2.ToOccur(e.NodeType)}
            };

            // A query made only of exclusions has nothing positive to exclude from, so an
            // all-documents clause is supplied as the base set. Other node types are returned
            // unchanged.
            if (HasNoPositiveTerms(q))
                switch (e.NodeType)
                {
                    case ExpressionType.AndAlso:
                        // For AndAlso, the negatives become exclusions from every document.
                        q.Add(new AllDocsQuery(), Occur.Must);
                        return q;

                    case ExpressionType.OrElse:

                        // For OrElse, the negative-only query is wrapped as one optional clause
                        // next to an optional all-documents clause.
                        return new CompositeQuery
                        {
                            {q, Occur.Should},
                            {new AllDocsQuery(), Occur.Should}
                        };
                }

            return q;
        }

        /// <summary>
        ///     Compiles the numeric partial query.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        protected virtual PartialNumericRangeQuery CompileNumericPartialQuery(Expression expression)
        {
            // Turns the value side of a numeric comparison into a range fragment, or returns null
            // for an unsupported expression shape.
            switch (expression)
            {
                case MethodCallExpression methodCallExpression:
                    // A call supplies min and max as its first two arguments. Optional third and
                    // fourth arguments set the inclusive flags, and each flag defaults to true
                    // when absent. For example, a call with arguments (1, 5, false) gives
                    // IncludeMin false and IncludeMax true, because the count of 3 is below 4.
                    return new PartialNumericRangeQuery
                    {
                        MinValue = methodCallExpression.Arguments[0],
                        MaxValue = methodCallExpression.Arguments[1],
                        IncludeMin = methodCallExpression.Arguments.Count < 3 ||
                                     methodCallExpression.Arguments[2].EvaluateExpressionOrDefault<bool>(),
                        IncludeMax = methodCallExpression.Arguments.Count < 4 ||
                                     methodCallExpression.Arguments[3].EvaluateExpressionOrDefault<bool>()
                    };

                case BinaryExpression _:
                case MemberExpression _:
                case UnaryExpression _:
                    {
                        // Computed values such as captured variables, arithmetic or conversions
                        // are evaluated once. The result becomes a single-point inclusive range
                        // [v, v], which MergeNumericRangeQuery later narrows by operator.
                        var constant = expression.EvaluateExpressionOrDefault<object>();

                        return new PartialNumericRangeQuery
                        {
                            MinValue = Expression.Constant(constant),
                            MaxValue = Expression.Constant(constant),
                            IncludeMin = true,
                            IncludeMax = true
                        };
                    }
                case ConstantExpression constantExpression:
                    return new PartialNumericRangeQuery
                    {
                        MinValue = constantExpression,
                        MaxValue = constantExpression,
                        IncludeMin = true,
                        IncludeMax = true
                    };

                default:
                    return null;
            }
        }

        /// <summary>
        ///     <para>Merges the specified query a with the specified query b.</para>
        ///     <para>Used for creating queries for individual expressions.</para>
        /// </summary>
        /// <param name="a">  </param>
        /// <param name="b">  </param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException">
        ///     There must be a property on one side of the equals sign, and a value on the
        ///     other side.
        ///     or
        ///     A property on both sides of the equals sign is not supported or A value on both sides of the equals sign is not
        ///     supported
        /// </exception>
        protected virtual Query Merge(Query a, Query b, Expression context)
        {
            // Cases are tested in order, and many only swap a and b to reach a canonical pairing
            // handled further down. The order therefore decides which case wins when a pair could
            // match more than one. Cases that break fall through to the exception at the end.
            switch (a)
            {
                case PartialQuery partialQuery when b is FuzzyQuery fuzzyQuery:
                    return Merge(fuzzyQuery, partialQuery, context);

                case PartialQuery partialQuery when b is WildcardQuery wildcardQuery:
                    return Merge(wildcardQuery, partialQuery, context);

                case PartialNumericRangeQuery numericRangeQuery when b is PartialEnumQuery enumQuery:
                    // An enum comparison becomes an exact term on the range's MinValue text. For a
                    // ConstantExpression holding 3, ToString gives "3". The boost is taken from
                    // the enum side.
                    return new TermQuery(enumQuery.FieldName, numericRangeQuery.MinValue.ToString())
                        .Tap(pq => pq.Boost = enumQuery.Boost);

                case PartialQuery partialQuery when b is PartialNumericRangeQuery numericRangeQuery:
                    return Merge(numericRangeQuery, partialQuery, context);

                case PartialNumericRangeQuery numericRangeQuery when b is PartialQuery partial:
                    // The comparison node type, such as > or <=, decides which bounds survive. The
                    // boost comes from the numeric side.
                    return MergeNumericRangeQuery(partial, numericRangeQuery, context.NodeType)
                        .Tap(q => q.Boost = numericRangeQuery.Boost);

                case PartialQuery partialQuery when b is PartialListQuery partialListQuery:
                    return Merge(partialListQuery, partialQuery, context);

                case PartialListQuery partialListQuery when b is PartialQuery partial:
                    return partialListQuery.GetListQuery(partial.FieldName);

                case PartialQuery partialQuery when b is BoolTermQuery boolTermQuery:
                    return Merge(boolTermQuery, partialQuery, context);

                case PartialFullTextQuery fullTextQuery when b is PartialQuery partial &&
                                                             partial.FieldName != null &&
                                                             fullTextQuery.FieldValue != null:
                    return Merge(partial, fullTextQuery, context);

                // The field comes from the partial side, and the text and slop come from the
                // full-text side. Slop is truncated to int.
                case PartialQuery partialQuery when b is PartialFullTextQuery fullTextQuery &&
                                                    partialQuery.FieldName != null &&
                                                    fullTextQuery.FieldValue != null:
                    return new FullTextQuery(partialQuery.FieldName, fullTextQuery.FieldValue.ToString(), (int)fullTextQuery.Slop)
                        .Tap(pq => pq.Boost = fullTextQuery.Boost);

                case PartialQuery partialQuery when b is ExistsQuery existsQuery:
                    {
                        // An exists check needs a field name; without one this falls through to
                        // the exception.
                        if (partialQuery.FieldName != null)
                            return Merge(existsQuery, partialQuery, context);
                        break;
                    }

                case PartialQuery partialQuery when b is PartialQuery partial:
                    {
                        // When a holds the field and b the value, the arguments are swapped so the
                        // next branch builds the term. Trace: a {FieldName = "Name"} and b
                        // {FieldValue = "x"} recurse as Merge(b, a), then match the second branch
                        // and produce TermQuery("Name", "x").
                        if (partialQuery.FieldName != null && partial.FieldValue != null)
                            return Merge(partial, partialQuery, context);

                        if (partial.FieldName != null && partialQuery.FieldValue != null)
                            return new TermQuery(partial.FieldName, partialQuery.FieldValue)
                                { Boost = CalculateBoost(partialQuery, partial) };

                        // Both sides name fields, so there is no value to compare against.
                        if (partial.FieldName != null && partialQuery.FieldName != null)
                            throw new NotSupportedException("A property on both sides of the equals sign is not supported");

                        if (partial.FieldValue != null && partialQuery.FieldValue != null)
                            throw new NotSupportedException("A value on both sides of the equals sign is not supported");

                        break;
                    }

                case FuzzyQuery query when b is PartialQuery partial:
                    // Rebuilds the fuzzy query on the real field while keeping its term, edit
                    // distance and boost.
                    return new FuzzyQuery(partial.FieldName, query.Term.ToString(), query.MaxEdits)
                    {
                        Boost = query.Boost
                    };

                case WildcardQuery query when b is PartialQuery partial:
                    return new WildcardQuery(partial.FieldName, query.Term.ToString())
                    {
                        Boost = query.Boost
                    };

                case BoolTermQuery query when b is PartialQuery partial:
                    // Uses the bool query's own field name and the value from the partial side.
                    return new TermQuery(query.FieldName, partial.FieldValue)
                    {
                        Boost = CalculateBoost(query, partial)
                    };

                case BoolTermQuery query when b is ExistsQuery existsQuery:
                    {
                        if (query.FieldName != null)
                            return new ExistsQuery
                            {
                                FieldName = query.FieldName,
                                ShouldExist = existsQuery.ShouldExist
                            };
                        break;
                    }

                case ExistsQuery existsQuery when b is BoolTermQuery boolTermQuery:
                    {
                        if (boolTermQuery.FieldName != null)
                            return Merge(boolTermQuery, existsQuery, context);
                        break;
                    }

                case ExistsQuery existsQuery when b is PartialQuery partialQuery:
                    {
                        if (partialQuery.FieldName != null)
                            return existsQuery.Tap(q => q.FieldName = partialQuery.FieldName);
                        break;
                    }
            }

            // Every unmatched pairing ends here. The message quotes the offending expression and
            // the entity type name.
            throw new NotSupportedException(
                @"There must be a property on one side of the equals sign, and a value on the other side. " +
                $"In this expression:\n{context}\n" +
                $"I was looking for one expression that references a property on a {typeof(T).Name}, " +
                "and one expression with a constant or a variable.");
        }

        /// <summary>
        ///     Calculates the boost.
        /// </summary>
        /// <param name="q1">The q1.</param>
        /// <param name="q2">The q2.</param>
        /// <returns></returns>
        protected virtual float CalculateBoost(Query q1, Query q2)
        {
            // Treats a boost within 0.001 of 1.0 as unset. For example, q1 = 1.0 and q2 = 2.5 give
            // 2.5, while q1 = 1.5 gives 1.5.
            return Math.Abs(q1.Boost - 1.0f) > 0.001 ? q1.Boost : q2.Boost;
        }

        /// <summary>
        ///     Merges the specified query.
        /// </summary>
        /// <param name="pq">  </param>
        /// <param name="npq"></param>
        /// <param name="expressionType"></param>
        /// <returns></returns>
        protected virtual Query MergeNumericRangeQuery(
            PartialQuery pq,
            PartialNumericRangeQuery npq,
            ExpressionType expressionType)
        {
            // Mutates npq in place, starting from the point range [v, v] built by
            // CompileNumericPartialQuery. Greater-than comparisons drop the upper bound and
            // less-than comparisons drop the lower bound. For example, x.Age > 5 becomes min 5,
            // exclusive, with no max. Any other node type, such as Equal, leaves the inclusive
            // point range intact.
            switch (expressionType)
            {
                case ExpressionType.GreaterThan:
                    npq.MaxValue = null;
                    npq.IncludeMin = false;
                    npq.IncludeMax = false;
                    break;

                case ExpressionType.GreaterThanOrEqual:
                    npq.MaxValue = null;
                    npq.IncludeMin = true;
                    npq.IncludeMax = false;
                    break;

                case ExpressionType.LessThan:
                    npq.MinValue = null;
                    npq.IncludeMax = false;
                    npq.IncludeMin = false;
                    break;

                case ExpressionType.LessThanOrEqual:
                    npq.MinValue = null;
                    npq.IncludeMax = true;
                    npq.IncludeMin = false;
                    break;
            }

            // The partial's ReturnType is passed so the range can be built for the field's numeric
            // type.
            return npq.GetNumericRangeQuery(pq.FieldName, pq.ReturnType);
        }

        /// <summary>
        ///     Boosts the specified tuple.
        /// </summary>
        /// <param name="tuple">       The tuple.</param>
        /// <param name="boostExpression">The expression.</param>
        /// <returns></returns>
        protected virtual (Query, Operator) Boost((Query, Operator) tuple, Expression boostExpression)
        {
            // The boost expression is evaluated to a float and written onto the tuple's query
            // object. The tuple itself is returned, so the caller's query instance carries the new
            // boost.
            var clauseBoost = boostExpression.EvaluateExpressionOrDefault<float>();

            tuple.Item1.Boost = clauseBoost;
            return tuple;
        }
    }
}
