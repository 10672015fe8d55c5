/*
 * Builds Courier ItemIdentifiers for data types, product definitions and definitions. Each
 * identifier pairs the entity's Guid in string form with the provider id for that kind of entity,
 * the same pair DependencyFactory puts into its dependencies.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ItemIdentifierFactory : IItemIdentifierFactory
    {
        public ItemIdentifier From(DataType dataType)
        {
            return new ItemIdentifier(dataType.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId);
        }

        public ItemIdentifier From(ProductDefinition productDefinition)
        {
            return new ItemIdentifier(productDefinition.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId);
        }

        public ItemIdentifier From(Definition definition)
        {
            return new ItemIdentifier(definition.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId);
        }
    }
}
