/*
 * Builds Courier Dependency records for products, product definitions, definitions and data types.
 * Each record has a label made of a type prefix and the Guid, uses the Guid string as its id, and
 * carries the item provider id for that kind of entity. For example, a product yields
 * "Zenvalix_Product: " followed by its Guid, with ItemProviderProductId.
 * InternalProductItemResolver builds the same product form inline.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Providers;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DependencyFactory : IDependencyFactory
    {
        public Dependency From(Product product)
        {
            return new Dependency("Zenvalix_Product: " + product.Guid, product.Guid.ToString(), ItemProviderIds.ItemProviderProductId);
        }

        public Dependency From(ProductDefinition productDefinition)
        {
            return new Dependency("Zenvalix_ProductDefinition: " + productDefinition.Guid, productDefinition.Guid.ToString(), ItemProviderIds.ItemProviderProductDefinitionId);
        }
        public Dependency From(Definition definition)
        {
            return new Dependency("Zenvalix_Definition: " + definition.Guid, definition.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId);
        }
        public Dependency From(DataType dataType)
        {
            return new Dependency("Zenvalix_DataType: " + dataType.Guid, dataType.Guid.ToString(), ItemProviderIds.ItemProviderDataTypeId);
        }
    }
}
