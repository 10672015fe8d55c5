/*
 * Definition item that adds a numeric definition type id and a list of fields to the shared base.
 */
using System.Collections.Generic;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DefinitionItem : BaseDefinitionItem
    {
        public int DefinitionTypeId { get; set; }
        public List<DefinitionFieldItem> Fields { get; set; }
    }
}
