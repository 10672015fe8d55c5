/*
 * Declares a contract whose single Index method takes no input and returns nothing.
 */
namespace ZenvaLix.Search.Indexers
{
    public interface IScratchIndexer
    {
        void Index();
    }
}
