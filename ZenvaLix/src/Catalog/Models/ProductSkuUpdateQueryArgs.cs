namespace ZenvaLix.Catalog.Models
{
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The product whose family (the product and its variants) gets NewSku.
    /// </summary>
    public class ProductSkuUpdateQueryArgs
    {
        public Product Product { get; set; }

        public string NewSku { get; set; }
    }
}
