/*
 * Holds a Sku and VariantSku pair, set by the constructor and left mutable through public setters.
 */
namespace ZenvaLix.EntitiesV2 {
    public class ProductIdentifier {
        public string Sku { get; set; }
        public string VariantSku { get; set; }

        public ProductIdentifier(string sku, string variantSku) {
            Sku         = sku;
            VariantSku  = variantSku;
        }
    }
}
