/*
 * Formats any method-call expression as the fixed text "Method call", whatever it contains.
 */
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2.Builders
{
    internal class MethodCallExpressionFormatter : IExpressionFormatter
    {
        public string ToQuery(Expression expression)
        {
            return "Method call";
        }
    }
}
