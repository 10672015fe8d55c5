// Stand-in for SubSonic 3's SubSonic.Query.Constraint: one "column compared with a value" condition of a
// query's WHERE clause.
namespace SubSonic.Query
{
    /// <summary>
    /// Only plain comparisons and IS / IS NOT here, unlike SubSonic's Comparison, which also has
    /// Like, NotLike, In, NotIn and BetweenAnd.
    /// </summary>
    public enum Comparison
    {
        Equals,
        NotEquals,
        LessThan,
        LessOrEquals,
        GreaterThan,
        GreaterOrEquals,
        Is,
        IsNot
    }

    public enum ConstraintType
    {
        Where,
        And,
        Or
    }

    public class Constraint
    {
        public Constraint(ConstraintType condition, string columnName)
        {
            Condition = condition;
            ColumnName = columnName;
        }

        public ConstraintType Condition { get; set; }
        public string ColumnName { get; set; }
        public Comparison Comparison { get; set; }
        public object ParameterValue { get; set; }

        internal string ToSql(QueryCommand cmd)
        {
            var column = SqlText.Quote(ColumnName);
            if (ParameterValue == null && (Comparison == Comparison.Equals || Comparison == Comparison.Is))
                return column + " IS NULL";
            if (ParameterValue == null && (Comparison == Comparison.NotEquals || Comparison == Comparison.IsNot))
                return column + " IS NOT NULL";
            return column + " " + SqlText.Operator(Comparison) + " " + cmd.AddParameter(ParameterValue);
        }
    }
}
