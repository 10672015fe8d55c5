/*
 * Returns nothing, so its effect has to land on the passed objects; both type parameters are
 * contravariant.
 */
namespace ZenvaLix.Synchronization
{
    public interface ITransformValues<in TSource, in TTarget>
    {
        void TransformValues(TSource source, TTarget target);
    }
}
