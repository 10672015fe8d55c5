namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// A product offered to a promotion's order line rules, labelled "SKU - Variant - Name".
    /// </summary>
    public class ProductOrderLine
    {
        public Guid Guid { get; set; }

        public string Sku { get; set; }

        public string VariantSku { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }
    }
}
