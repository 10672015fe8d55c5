/*
 * Courier item for a product definition whose Fields the extractor diffs by Guid against the
 * stored fields.
 */
using System.Collections.Generic;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ProductDefinitionItem : BaseDefinitionItem
    {
        public List<ProductDefinitionFieldItem> Fields { get; set; }
    }
}
