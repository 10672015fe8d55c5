/*
 * Declares a method that reports whether an object is read-only.
 */
namespace ZenvaLix.EntitiesV2
{
    public interface IReadOnly
    {
        bool ReadOnly();
    }
}
