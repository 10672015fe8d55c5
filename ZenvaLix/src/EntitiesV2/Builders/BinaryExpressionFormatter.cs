/*
 * Returns the fixed query text "Binary" for every expression, ignoring its contents.
 */
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2.Builders
{
    class BinaryExpressionFormatter : IExpressionFormatter
    {
        public string ToQuery(Expression expression)
        {
            return "Binary";
        }
    }
}
