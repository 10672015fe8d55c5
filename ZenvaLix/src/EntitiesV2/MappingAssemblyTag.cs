/*
 * An empty internal marker type that implements IContainsNHibernateMappingsTag and has no members.
 */
namespace ZenvaLix.EntitiesV2
{
    internal class MappingAssemblyTag : IContainsNHibernateMappingsTag
    {
    }
}
