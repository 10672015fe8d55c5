/*
 * Splits name access: INamedReadOnly exposes a getter, and INamed redeclares Name with a setter.
 */
namespace ZenvaLix.EntitiesV2
{
    public interface INamedReadOnly
    {
        string Name { get; }
    }

    public interface INamed : INamedReadOnly
    {
        new string Name { get; set; }
    }
}
