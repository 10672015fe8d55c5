/*
 * Builds Courier item identifiers from an entity's Guid string and the provider id of its type.
 * For data types, product definitions and definitions these match the keys used by
 * DependencyFactory.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ItemProviderIds = ZenvaLix.Umbraco7.UaaS.Providers.ItemProviderIds;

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
