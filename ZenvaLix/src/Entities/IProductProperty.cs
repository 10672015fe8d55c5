/*
 * Pairs a string value with the ProductDefinitionField it belongs to.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Entities {
    public interface IProductProperty {
        ProductDefinitionField ProductDefinitionField { get; set; }

        string Value { get; set; }
    }
}
