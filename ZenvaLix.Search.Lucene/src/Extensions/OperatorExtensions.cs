using System;
using Lucene.Net.Search;
using ZenvaLix.Search.Extensions;
using System.Linq.Expressions;

namespace ZenvaLix.Search.Lucene.Extensions
{
    public static class OperatorExtensions
    {
        /// <summary>
        /// Negating operators always give MUST_NOT, whatever the expression type. Otherwise OrElse
        /// gives SHOULD and AndAlso gives MUST, so Equal inside AndAlso is MUST. Any other
        /// expression type throws NotSupportedException.
        /// </summary>
        public static Occur ToOccur(this Operator op, ExpressionType expressionType)
        {
            if (op == Operator.NotEqual || op == Operator.Not)
            {
                return Occur.MUST_NOT;
            }
            if (expressionType == ExpressionType.OrElse )
            {
                return Occur.SHOULD;
            }
            if (expressionType == ExpressionType.AndAlso)
            {
                return Occur.MUST;
            }
            throw new NotSupportedException("Could not compute Occur value");
        }
    }
}
