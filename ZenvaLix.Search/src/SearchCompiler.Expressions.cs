using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Queries;
using ZenvaLix.Search.Queries.Partial;
using Operator = ZenvaLix.Search.Queries.Operator;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Turns a where clause on T into a query. A property of T becomes a partial query naming the
    /// field, a value becomes a partial query holding it (a range when it is a number or a date),
    /// and each comparison merges the two sides (see Merge).
    /// </summary>
    public partial class SearchCompiler<T> where T : class
    {
        /// <summary>
        /// Returns the query with Not when the clause must not match (!=, !), and And otherwise.
        /// </summary>
        public virtual (Query, Operator) CompileExpression(Expression expression)
        {
            switch (expression)
            {
                case LambdaExpression lambdaExpression:
                    return CompileExpression(lambdaExpression.Body);

                // Match calls read no property of T, but carry how to match, so they are never
                // evaluated; a conversion around one (to a nullable type) is looked through.
                case MethodCallExpression methodCallExpression when methodCallExpression.Method.DeclaringType == typeof(Match):
                    return CompileMatch(methodCallExpression);

                case UnaryExpression unaryExpression when unaryExpression.NodeType == ExpressionType.Convert &&
                                                          unaryExpression.Operand is MethodCallExpression methodCallExpression &&
                                                          methodCallExpression.Method.DeclaringType == typeof(Match):
                    return CompileMatch(methodCallExpression);

                // Anything that does not read T, such as a captured variable or a computation,
                // is evaluated now and taken as a value.
                case Expression _ when !ReadsParameter(expression):
                    return (CompileValue(expression), Operator.And);

                case UnaryExpression unaryExpression when unaryExpression.NodeType == ExpressionType.Not:
                    {
                        var (query, op) = CompileExpression(unaryExpression.Operand);
                        return (query, op == Operator.Not ? Operator.And : Operator.Not);
                    }

                // An enum property is compared through a conversion to its number.
                case UnaryExpression unaryExpression when (unaryExpression.NodeType == ExpressionType.Convert || unaryExpression.NodeType == ExpressionType.ConvertChecked) &&
                                                          unaryExpression.Operand is MemberExpression memberExpression &&
                                                          memberExpression.Expression is ParameterExpression &&
                                                          (Nullable.GetUnderlyingType(memberExpression.Type) ?? memberExpression.Type).IsEnum:
                    return (new PartialEnumQuery { FieldName = memberExpression.Member.Name, ReturnType = unaryExpression.Type }, Operator.And);

                // A user defined field read as object takes the type it is converted to.
                case UnaryExpression unaryExpression when unaryExpression.NodeType == ExpressionType.Convert || unaryExpression.NodeType == ExpressionType.ConvertChecked:
                    {
                        var (query, op) = CompileExpression(unaryExpression.Operand);
                        if (query is PartialQuery partialQuery && partialQuery.FieldName != null &&
                            (partialQuery.ReturnType == null || partialQuery.ReturnType == typeof(object)))
                        {
                            partialQuery.ReturnType = unaryExpression.Type;
                        }
                        return (query, op);
                    }

                case BinaryExpression binaryExpression when binaryExpression.NodeType == ExpressionType.AndAlso || binaryExpression.NodeType == ExpressionType.OrElse:
                    return (CombineBinaryExpression(binaryExpression), Operator.And);

                case BinaryExpression binaryExpression when binaryExpression.NodeType == ExpressionType.Equal ||
                                                            binaryExpression.NodeType == ExpressionType.NotEqual ||
                                                            binaryExpression.NodeType == ExpressionType.GreaterThan ||
                                                            binaryExpression.NodeType == ExpressionType.GreaterThanOrEqual ||
                                                            binaryExpression.NodeType == ExpressionType.LessThan ||
                                                            binaryExpression.NodeType == ExpressionType.LessThanOrEqual:
                    {
                        var merged = Merge(CompileExpression(binaryExpression.Left).Item1, CompileExpression(binaryExpression.Right).Item1, binaryExpression);
                        return (merged, binaryExpression.NodeType == ExpressionType.NotEqual ? Operator.Not : Operator.And);
                    }

                // A bool property on its own must be true.
                case MemberExpression memberExpression when memberExpression.Expression is ParameterExpression &&
                                                            (memberExpression.Type == typeof(bool) || memberExpression.Type == typeof(bool?)):
                    return (new BoolTermQuery(memberExpression.Member.Name, true), Operator.And);

                case MemberExpression memberExpression when memberExpression.Expression is ParameterExpression:
                    return (new PartialQuery { FieldName = memberExpression.Member.Name, ReturnType = memberExpression.Type }, Operator.And);

                case MethodCallExpression methodCallExpression when methodCallExpression.Method.DeclaringType.IsDictionary():
                    return (GenerateDictionaryPartialQuery(methodCallExpression), Operator.And);

                case MethodCallExpression methodCallExpression when methodCallExpression.Object != null &&
                                                                    methodCallExpression.Method.DeclaringType == typeof(Model) &&
                                                                    methodCallExpression.Method.Name == "get_Item":
                    return (GenerateUserDefinedPropertiesQuery(methodCallExpression), Operator.And);

                case MethodCallExpression methodCallExpression when methodCallExpression.Method.Name == nameof(Enumerable.Contains):
                    return (CompileContains(methodCallExpression), Operator.And);
            }

            throw new NotSupportedException($"The expression {expression} is not supported in a search on {typeof(T).Name}.");
        }

        /// <summary>
        /// A null value asks whether the field is missing; numbers and dates become a range holding
        /// just that value.
        /// </summary>
        protected virtual Query CompileValue(Expression expression)
        {
            var value = expression.EvaluateExpressionOrDefault<object>();

            if (value == null)
            {
                return new ExistsQuery { ShouldExist = false };
            }

            if (value.GetType().IsNumericOrDateTime())
            {
                return CompileNumericPartialQuery(Expression.Constant(value));
            }

            return new PartialQuery { FieldValue = value, ReturnType = expression.Type };
        }

        /// <summary>
        /// The Match methods carry the kind of match, and an optional last boost argument.
        /// </summary>
        protected virtual (Query, Operator) CompileMatch(MethodCallExpression expression)
        {
            var input = expression.Arguments[0];
            Query query;

            switch (expression.Method.Name)
            {
                case nameof(Match.Literal):
                    query = new PartialQuery { FieldValue = input.EvaluateExpressionOrDefault<object>(), ReturnType = input.Type };
                    break;
                case nameof(Match.Fuzzy):
                    query = new FuzzyQuery(null, input.EvaluateExpressionOrDefault<string>(), expression.Arguments[1].EvaluateExpressionOrDefault<int>());
                    break;
                case nameof(Match.Wildcard):
                    query = new WildcardQuery(null, input.EvaluateExpressionOrDefault<string>());
                    break;
                case nameof(Match.Range):
                    query = CompileNumericPartialQuery(expression);
                    break;
                case nameof(Match.FullText):
                    query = new PartialFullTextQuery
                    {
                        FieldValue = input.EvaluateExpressionOrDefault<string>(),
                        Slop = expression.Arguments.Count > 1 ? expression.Arguments[1].EvaluateExpressionOrDefault<uint>() : 0
                    };
                    break;
                default:
                    throw new NotSupportedException($"Match.{expression.Method.Name} is not supported.");
            }

            var parameters = expression.Method.GetParameters();
            return parameters.Last().Name == "boost"
                ? Boost((query, Operator.And), expression.Arguments.Last())
                : (query, Operator.And);
        }

        /// <summary>
        /// values.Contains(x.Field) matches any of the values; x.Field.Contains(value) matches a
        /// multi-valued field holding the value.
        /// </summary>
        protected virtual Query CompileContains(MethodCallExpression expression)
        {
            // Enumerable.Contains(source, value) is static; List.Contains(value) is called on the list.
            var source = expression.Object ?? expression.Arguments[0];
            var value = expression.Object != null ? expression.Arguments[0] : expression.Arguments[1];

            if (ReadsParameter(source))
            {
                return Merge(CompileExpression(source).Item1, CompileExpression(value).Item1, expression);
            }

            var values = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(value.Type));
            foreach (var item in (IEnumerable)source.EvaluateExpressionOrDefault<object>() ?? new object[0])
            {
                values.Add(item);
            }

            return Merge(new PartialListQuery { ValuesList = values }, CompileExpression(value).Item1, expression);
        }

        protected virtual bool ReadsParameter(Expression expression)
        {
            var finder = new ParameterFinder();
            finder.Visit(expression);
            return finder.Found;
        }

        private class ParameterFinder : ExpressionVisitor
        {
            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }
}
