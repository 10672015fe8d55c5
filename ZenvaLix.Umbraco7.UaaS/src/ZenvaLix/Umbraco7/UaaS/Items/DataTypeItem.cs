/*
 * Courier item carrying a ZenvaLix data type: its type name, nullability, validation expression,
 * built-in flag, audit stamps and enum values.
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
        /// <summary>
        /// Field items reference a data type by this value through DataTypeGuid, and the product
        /// definition extractor throws when no data type entity with that Guid exists.
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }

        public List<DataTypeEnumItem> DataTypeEnums { get; set; } = new List<DataTypeEnumItem>();
    }
}
