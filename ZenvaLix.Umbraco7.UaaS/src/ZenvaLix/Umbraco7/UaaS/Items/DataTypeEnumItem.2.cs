/*
 * One enum value of a data type, matched to stored enums by Guid, with its descriptions per
 * culture.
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
        public List<DataTypeEnumDescriptionItem> DataTypeEnumDescriptions { get; set; }
    }
}
