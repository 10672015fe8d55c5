/*
 * Declares Index, which takes a single subject of type T.
 */
namespace ZenvaLix.Search
{
    public interface IIndexer<T>
    {
        void Index(T subject);
    }
}
