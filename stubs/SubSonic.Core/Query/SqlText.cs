// Part of the SubSonic 3 stand-in: how names and operators are written in the SQL it sends ([bracketed]
// names, which MariaDB takes in its MSSQL mode).
namespace SubSonic.Query
{
    internal static class SqlText
    {
        internal static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        internal static string Operator(Comparison comparison)
        {
            switch (comparison)
            {
                case Comparison.NotEquals: return "<>";
                case Comparison.LessThan: return "<";
                case Comparison.LessOrEquals: return "<=";
                case Comparison.GreaterThan: return ">";
                case Comparison.GreaterOrEquals: return ">=";
                case Comparison.Is: return "IS";
                case Comparison.IsNot: return "IS NOT";
                default: return "=";
            }
        }
    }
}
