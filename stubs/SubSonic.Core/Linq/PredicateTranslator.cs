// Part of the SubSonic 3 stand-in's LINQ provider: writes a Where lambda as a parameterised SQL condition
// (comparisons of columns with values or columns, IS [NOT] NULL, AND, OR, NOT, bool columns); anything
// else is left to run in memory.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SubSonic.Query;
using SubSonic.Schema;

namespace SubSonic.Linq.Structure
{
    internal class PredicateTranslator
    {
        readonly ITable _table;
        readonly ParameterExpression _parameter;
        readonly QueryCommand _cmd;

        internal PredicateTranslator(ITable table, ParameterExpression parameter, QueryCommand cmd)
        {
            _table = table;
            _parameter = parameter;
            _cmd = cmd;
        }

        internal bool TryTranslate(Expression e, out string sql)
        {
            sql = null;
            if (!References(e, _parameter))
            {
                var value = Evaluate(e);
                if (!(value is bool))
                    return false;
                sql = (bool)value ? "1=1" : "1=0";
                return true;
            }
            switch (e.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.OrElse:
                {
                    var b = (BinaryExpression)e;
                    string left, right;
                    if (!TryTranslate(b.Left, out left) || !TryTranslate(b.Right, out right))
                        return false;
                    sql = "(" + left + (e.NodeType == ExpressionType.AndAlso ? " AND " : " OR ") + right + ")";
                    return true;
                }
                case ExpressionType.Not:
                {
                    string operand;
                    if (!TryTranslate(((UnaryExpression)e).Operand, out operand))
                        return false;
                    sql = "NOT (" + operand + ")";
                    return true;
                }
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                    return TryComparison((BinaryExpression)e, out sql);
                case ExpressionType.MemberAccess:
                {
                    var column = ColumnOf(_table, _parameter, e);
                    if (column == null || (Nullable.GetUnderlyingType(e.Type) ?? e.Type) != typeof(bool))
                        return false;
                    sql = SqlText.Quote(column.Name) + " = " + _cmd.AddParameter(true);
                    return true;
                }
            }
            return false;
        }

        bool TryComparison(BinaryExpression b, out string sql)
        {
            sql = null;
            var op = ComparisonOf(b.NodeType);
            var left = ColumnOf(_table, _parameter, b.Left);
            var right = ColumnOf(_table, _parameter, b.Right);
            if (left != null && right != null)
            {
                sql = SqlText.Quote(left.Name) + " " + SqlText.Operator(op) + " " + SqlText.Quote(right.Name);
                return true;
            }
            object value;
            if (left != null && !References(b.Right, _parameter))
            {
                value = Evaluate(b.Right);
            }
            else if (right != null && !References(b.Left, _parameter))
            {
                value = Evaluate(b.Left);
                left = right;
                op = Flip(op);
            }
            else
            {
                return false;
            }
            if (value == null)
            {
                if (op != Comparison.Equals && op != Comparison.NotEquals)
                    return false;
                sql = SqlText.Quote(left.Name) + (op == Comparison.Equals ? " IS NULL" : " IS NOT NULL");
                return true;
            }
            sql = SqlText.Quote(left.Name) + " " + SqlText.Operator(op) + " " + _cmd.AddParameter(value);
            return true;
        }

        static Comparison ComparisonOf(ExpressionType type)
        {
            switch (type)
            {
                case ExpressionType.NotEqual: return Comparison.NotEquals;
                case ExpressionType.LessThan: return Comparison.LessThan;
                case ExpressionType.LessThanOrEqual: return Comparison.LessOrEquals;
                case ExpressionType.GreaterThan: return Comparison.GreaterThan;
                case ExpressionType.GreaterThanOrEqual: return Comparison.GreaterOrEquals;
                default: return Comparison.Equals;
            }
        }

        static Comparison Flip(Comparison op)
        {
            switch (op)
            {
                case Comparison.LessThan: return Comparison.GreaterThan;
                case Comparison.LessOrEquals: return Comparison.GreaterOrEquals;
                case Comparison.GreaterThan: return Comparison.LessThan;
                case Comparison.GreaterOrEquals: return Comparison.LessOrEquals;
                default: return op;
            }
        }

        /// <summary>The table column read by x.Property (through any conversion), or null.</summary>
        internal static IColumn ColumnOf(ITable table, ParameterExpression parameter, Expression e)
        {
            while (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked || e.NodeType == ExpressionType.TypeAs)
                e = ((UnaryExpression)e).Operand;
            var member = e as MemberExpression;
            if (member == null || !(member.Member is PropertyInfo) || member.Expression == null)
                return null;
            var target = member.Expression;
            while (target.NodeType == ExpressionType.Convert || target.NodeType == ExpressionType.TypeAs)
                target = ((UnaryExpression)target).Operand;
            if (target != parameter)
                return null;
            return table.Columns.FirstOrDefault(c => string.Equals(c.PropertyName, member.Member.Name, StringComparison.OrdinalIgnoreCase))
                   ?? table.Columns.FirstOrDefault(c => string.Equals(c.Name, member.Member.Name, StringComparison.OrdinalIgnoreCase));
        }

        static bool References(Expression e, ParameterExpression parameter)
        {
            var finder = new ParameterFinder(parameter);
            finder.Visit(e);
            return finder.Found;
        }

        /// <summary>The value of an expression that doesn't read the lambda's parameter.</summary>
        internal static object Evaluate(Expression e)
        {
            e = QueryPlan.StripQuotes(e);
            var constant = e as ConstantExpression;
            if (constant != null)
                return constant.Value;
            var member = e as MemberExpression;
            if (member != null)
            {
                var target = member.Expression == null ? null : Evaluate(member.Expression);
                var field = member.Member as FieldInfo;
                if (field != null)
                    return field.GetValue(target);
                var property = member.Member as PropertyInfo;
                if (property != null && property.GetIndexParameters().Length == 0)
                    return property.GetValue(target, null);
            }
            return Expression.Lambda(e).Compile().DynamicInvoke();
        }

        class ParameterFinder : ExpressionVisitor
        {
            readonly ParameterExpression _parameter;

            internal ParameterFinder(ParameterExpression parameter)
            {
                _parameter = parameter;
            }

            internal bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (node == _parameter)
                    Found = true;
                return node;
            }
        }
    }
}
