/*
 * Field item for product definitions that adds the IsVariantProperty and Facet flags to the shared
 * base.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ProductDefinitionFieldItem : BaseDefinitionFieldItem
    {
        public bool IsVariantProperty { get; set; }
        public bool Facet { get; set; }
    }
}
