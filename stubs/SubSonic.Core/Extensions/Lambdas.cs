// Stand-in for SubSonic 3's lambda helpers in SubSonic.Extensions: reads the column a lambda names
// (x => x.Price) or the single comparison it makes (x => x.Price > 10) for the query builders.
using System;
using System.Linq.Expressions;
using SubSonic.Linq.Structure;
using SubSonic.Query;

namespace SubSonic.Extensions
{
    public static class Lambdas
    {
        /// <summary>The member name read by the lambda's body (through any boxing conversion).</summary>
        public static string ParseObjectValue(this LambdaExpression expression)
        {
            var body = expression.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;
            var member = body as MemberExpression;
            if (member == null)
                throw new NotSupportedException("The lambda must read one member: " + expression);
            return member.Member.Name;
        }

        /// <summary>The lambda's one comparison of a member with a value, as a constraint.</summary>
        public static Constraint ParseConstraint(this LambdaExpression expression)
        {
            var b = expression.Body as BinaryExpression;
            if (b == null)
                throw new NotSupportedException("The lambda must compare one member with a value: " + expression);
            var left = b.Left;
            while (left.NodeType == ExpressionType.Convert || left.NodeType == ExpressionType.ConvertChecked)
                left = ((UnaryExpression)left).Operand;
            var member = left as MemberExpression;
            if (member == null)
                throw new NotSupportedException("The lambda must compare one member with a value: " + expression);
            Comparison comparison;
            switch (b.NodeType)
            {
                case ExpressionType.Equal: comparison = Comparison.Equals; break;
                case ExpressionType.NotEqual: comparison = Comparison.NotEquals; break;
                case ExpressionType.LessThan: comparison = Comparison.LessThan; break;
                case ExpressionType.LessThanOrEqual: comparison = Comparison.LessOrEquals; break;
                case ExpressionType.GreaterThan: comparison = Comparison.GreaterThan; break;
                case ExpressionType.GreaterThanOrEqual: comparison = Comparison.GreaterOrEquals; break;
                default: throw new NotSupportedException("Unsupported comparison: " + b.NodeType);
            }
            return new Constraint(ConstraintType.Where, member.Member.Name)
            {
                Comparison = comparison,
                ParameterValue = PredicateTranslator.Evaluate(b.Right)
            };
        }
    }
}
