/*
 * Turns a TTarget value into a TSource value; TTarget is contravariant and TSource is covariant.
 */
namespace ZenvaLix.Synchronization
{
    public interface ITransform<in TTarget, out TSource>
    {
        TSource Transform(TTarget target);
    }
}
