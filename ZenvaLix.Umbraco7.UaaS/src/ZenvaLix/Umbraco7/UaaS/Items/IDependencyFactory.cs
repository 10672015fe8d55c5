/*
 * Contract for building a Courier dependency from any of four entity kinds: products, product
 * definitions, definitions and data types.
 */
using Umbraco.Courier.Core;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Umbraco7.UaaS.Items {
    public interface IDependencyFactory {
        Dependency From(Product product);
        Dependency From(ProductDefinition productDefinition);
        Dependency From(Definition definition);
        Dependency From(DataType dataType);
    }
}
