/*
 * Declares which Category members go into the categories search index by registering them when the
 * definition is constructed; all but one use default options.
 */
using System;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Definitions
{
    public class DefaultCategoriesIndexDefinition : IndexDefinition<Category>
    {
        public DefaultCategoriesIndexDefinition()
        {
            // ToString is unwrapped, so the id field and its plain field are both named "Guid";
            // the next line registers that key again unchanged.
            this.IdField(p => p.Guid.ToString());
            this.Field(p => p.Guid);
            // The indexer entry is named "Id", is not stored, and gets int as its field type.
            this.Field(p => p["Id"], IndexOptions.DontStore, typeof(int));
            this.Field(p => p.Definition);
            this.Field(p => p.ProductCatalog);
            this.Field(p => p.ParentCategory);
            this.Field(p => p.Name);
            this.Field(p => p.ImageMediaUrl);
            this.Field(p => p.SortOrder);
            this.Field(p => p.Products);
            this.Field(p => p.Categories);
            this.Field(p => p.DisplayName);
            this.Field(p => p.Description);
            this.Field(p => p.Slug);
        }
    }
}
