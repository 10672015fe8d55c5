/*
 * Contract for turning a data type, product definition or definition into the Courier identifier
 * for it.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items {
    public interface IItemIdentifierFactory {
        ItemIdentifier From(DataType dataType);
        ItemIdentifier From(ProductDefinition productDefinition);
        ItemIdentifier From(Definition definition);
    }
}
