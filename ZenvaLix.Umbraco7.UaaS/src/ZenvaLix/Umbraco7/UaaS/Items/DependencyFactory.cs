/*
 * Builds Courier dependencies on ZenvaLix entities. Each one is named with a "zenvaLix_<Type>: "
 * prefix plus the Guid, keyed by the Guid string, and routed to the item provider id for that
 * entity type.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;
using ItemProviderIds = ZenvaLix.Umbraco7.UaaS.Providers.ItemProviderIds;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DependencyFactory : IDependencyFactory
    {
        /// <summary>
        /// The dependency points at the product's parent rather than the product itself, so
        /// ParentProduct must be set.
        /// </summary>
        public Dependency From(Product product)
        {
            // Uses the same name, key and provider id as the picker resolver, so both produce an
            // identical dependency for the same Guid.
            return new Dependency("zenvaLix_Product: " + product.ParentProduct.Guid, product.ParentProduct.Guid.ToString(), ItemProviderIds.ItemProviderProductId);
        }

        public Dependency From(ProductDefinition productDefinition)
        {
            return new Dependency("zenvaLix_ProductDefinition: " + productDefinition.Guid, productDefinition.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId);
        }

        public Dependency From(Definition definition)
        {
            return new Dependency("zenvaLix_Definition: " + definition.Guid, definition.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId);
        }

        public Dependency From(DataType dataType)
        {
            return new Dependency("zenvaLix_DataType: " + dataType.Guid, dataType.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId);
        }
    }
}
