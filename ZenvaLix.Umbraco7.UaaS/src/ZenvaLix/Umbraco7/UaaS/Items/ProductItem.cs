/*
 * Courier item for a product. ProductDefinitionId and CategoryIds are Guids that the product
 * extractor resolves to entities, and categories it cannot find are skipped.
 */
using System;
using System.Collections.Generic;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ProductItem : Item
    {
        public Guid Guid { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string ProductName { get; set; }
        public Guid ProductDefinitionId { get; set; }
        public Guid? ParentProductId { get; set; }
        public List<Guid> CategoryIds { get; set; }
    }
}
