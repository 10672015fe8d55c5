/*
 * Comparison and logical operators used when building Lucene query syntax.
 */
namespace ZenvaLix.Search.Lucene
{
    // http://www.lucenetutorial.com/lucene-query-syntax.html

    public enum Operator
    {
        None,

        Equal, 

        NotEqual,

        And,

        Or,

        Not
    }
}
