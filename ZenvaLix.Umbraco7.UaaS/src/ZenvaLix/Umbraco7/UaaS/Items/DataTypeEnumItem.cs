/*
 * One selectable value of a data type, identified by Guid and ordered by SortOrder. Its
 * per-culture descriptions are in a list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DataTypeEnumItem
    {
        public bool Deleted { get; set; }
        public string Value { get; set; }
        public Guid Guid { get; set; }
        public int SortOrder { get; set; }

        public List<DataTypeEnumDescriptionItem> DataTypeEnumDescriptions { get; set; } = new List<DataTypeEnumDescriptionItem>();
    }
}
