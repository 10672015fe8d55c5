/*
 * Product definition field, adding the variant-property and facet flags that the product
 * definition extractor copies onto the entity.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ProductDefinitionFieldItem : BaseDefinitionFieldItem
    {
        public bool IsVariantProperty { get; set; }
        public bool Facet { get; set; }
    }
}
