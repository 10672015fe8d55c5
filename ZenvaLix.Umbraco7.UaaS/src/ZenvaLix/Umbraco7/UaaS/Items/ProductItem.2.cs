/*
 * Courier item for a product that refers to related entities only by Guid: its product definition,
 * an optional parent (null when none) and its categories.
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
