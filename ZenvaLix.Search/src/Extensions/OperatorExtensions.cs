using System;
using System.Linq.Expressions;
using ZenvaLix.Search.Queries;

namespace ZenvaLix.Search.Extensions
{
    public static class OperatorExtensions
    {
        /// <summary>
        /// A negated side must not match; otherwise the side of an OrElse may match and the side of
        /// an AndAlso must match.
        /// </summary>
        public static Occur ToOccur(this Operator op, ExpressionType expressionType)
        {
            if (op == Operator.Not || op == Operator.AndNot)
            {
                return Occur.MustNot;
            }
            if (expressionType == ExpressionType.OrElse)
            {
                return Occur.Should;
            }
            if (expressionType == ExpressionType.AndAlso)
            {
                return Occur.Must;
            }
            throw new NotSupportedException("Could not compute Occur value");
        }
    }
}
