/*
 * One From overload per entity type; the shown implementation keys each dependency by the entity's
 * Guid and that type's item provider id.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    /// <summary>
    /// Builds deployment dependencies for catalogue entities.
    /// </summary>
    public interface IDependencyFactory
    {
        Dependency From(Product product);
        Dependency From(ProductDefinition productDefinition);
        Dependency From(Definition definition);
        Dependency From(DataType dataType);
    }
}
