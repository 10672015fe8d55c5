/*
 * Declares a yes-or-no test of whether a subject qualifies.
 */
namespace ZenvaLix.Search
{
    public interface IQualify<T>
    {
        bool QualifiesFor(T subject);
    }
}
