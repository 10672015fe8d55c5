/*
 * Courier item that carries a data type's scalar settings, audit stamps and enum values.
 * DataTypeExtractor finds the stored DataType by Guid, copies these properties onto it, and
 * reconciles the stored enums with DataTypeEnums by Guid.
 */
using System;
using System.Collections.Generic;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DataTypeItem : Item
    {
        public string TypeName { get; set; }
        public bool Nullable { get; set; }
        public string ValidationExpression { get; set; }
        public bool BuiltIn { get; set; }
        public string DefinitionName { get; set; }
        public bool Deleted { get; set; }
        public Guid Guid { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public List<DataTypeEnumItem> DataTypeEnums { get; set; }
    }
}
