namespace ZenvaLix.Search.Queries
{
    /// <summary>
    /// How a compiled where clause takes part in the search (see SearchCompiler.CompileExpression):
    /// And and Or must or may match, Not and AndNot must not match.
    /// </summary>
    public enum Operator
    {
        And,
        Or,
        Not,
        AndNot
    }
}
