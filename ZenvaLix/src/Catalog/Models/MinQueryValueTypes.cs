/*
 * Plain data holders for paged queries of an entity's property values, with no behavior of their
 * own. Each argument type carries an entity Guid, a definition Guid, a culture code, an optional
 * marker and a page size. Each result type returns a list of field items and a string-keyed
 * property bag. The two argument types match member for member, as do the two nested Item types.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    public class CategoryEntityPropertiesQueryResult
    {
        public CategoryEntityPropertiesQueryResult()
        {
            // Both collections start empty rather than null, though the public setters can still
            // replace them with null.
            this.Items = new List<Item>();
            this.Properties = new Dictionary<string, object>();
        }

        public List<Item> Items { get; set; }
        public IDictionary<string, object> Properties { get; set; }
        public class Item
        {
            public string DisplayName { get; set; }
            public string Value { get; set; }
            public Guid DefinitionFieldGuid { get; set; }
            public bool Required { get; set; }
            public string ValidationExpression { get; set; }
            public Guid DataTypeGuid { get; set; }
            public bool Multilingual { get; set; }
        }   
    }

    public class CategoryEntityPropertiesQueryArgs
    {
        public Guid EntityGuid { get; set; }
        
        public Guid DefinitionGuid { get; set; }
        
        public string CultureCode { get; set; }
        
        /// <summary>
        /// Nullable, so a query can be built without any marker.
        /// </summary>
        public Guid? Marker { get; set; }
        
        public int PageSize { get; set; }
    }

    public class EntityPropertiesValueQueryArgs
    {
        public Guid EntityGuid { get; set; }
        public Guid DefinitionGuid { get; set; }
        public string CultureCode { get; set; }
        public Guid? Marker { get; set; }
        public int PageSize { get; set; }
    }

    public class EntityPropertiesValueQueryResult
    {
        /// <summary>
        /// Initializers give the same empty starting collections that the constructor above sets,
        /// exposed here as IList rather than List.
        /// </summary>
        public IList<Item> Items { get; set; } = new List<Item>();
        public IDictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();

        public class Item
        {
            public string DisplayName { get; set; }
            public string Value { get; set; }
            public Guid DefinitionFieldGuid { get; set; }
            public bool Required { get; set; }
            public string ValidationExpression { get; set; }
            public Guid DataTypeGuid { get; set; }
            public bool Multilingual { get; set; }
        }
    }
}
