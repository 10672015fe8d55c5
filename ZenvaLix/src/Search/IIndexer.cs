/*
 * Declares adding the given subjects to an index.
 */
namespace ZenvaLix.Search
{
    public interface IIndexer<T>
    {
        void Index(T subjects);
    }
}
