/*
 * Product definition item whose fields use ProductDefinitionFieldItem in place of
 * DefinitionFieldItem.
 */
using System.Collections.Generic;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class ProductDefinitionItem : BaseDefinitionItem
    {
        public List<ProductDefinitionFieldItem> Fields { get; set; }
    }
}
