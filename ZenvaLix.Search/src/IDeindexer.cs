/*
 * Declares Deindex, the counterpart to Index, taking one value of T.
 */
namespace ZenvaLix.Search
{
    public interface IDeindexer<T>
    {
        void Deindex(T subjects);
    }
}
