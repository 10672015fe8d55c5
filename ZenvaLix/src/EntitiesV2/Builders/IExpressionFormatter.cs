/*
 * Internal contract for turning a LINQ expression tree into query text.
 */
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2.Builders {
    internal interface IExpressionFormatter {
        string ToQuery(Expression expression);
    }
}
