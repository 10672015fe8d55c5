/*
 * Declares a single parameterless operation that clears a cache.
 */
namespace ZenvaLix.EntitiesV2
{
    public interface ICacheProvider
    {
        void ClearCache();
    }
}
