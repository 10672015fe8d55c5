/*
 * Declares removing the given subjects from an index.
 */
namespace ZenvaLix.Search
{
    public interface IDeindexer<T>
    {
        void Deindex(T subjects);
    }
}
