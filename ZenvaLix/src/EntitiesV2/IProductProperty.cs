/*
 * Declares a property value paired with the product definition field it fills.
 */
namespace ZenvaLix.EntitiesV2
{
    using ZenvaLix.Infrastructure;

    public interface IProductProperty
    {
        ProductDefinitionField ProductDefinitionField { get; set; }
        string Value { get; set; }

    }
}
