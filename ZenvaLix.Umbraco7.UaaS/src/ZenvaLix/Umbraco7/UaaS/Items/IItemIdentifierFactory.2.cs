/*
 * Contract that builds a Courier ItemIdentifier from a DataType, ProductDefinition or Definition.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public interface IItemIdentifierFactory
    {
        ItemIdentifier From(DataType dataType);
        ItemIdentifier From(ProductDefinition productDefinition);
        ItemIdentifier From(Definition definition);
    }
}
