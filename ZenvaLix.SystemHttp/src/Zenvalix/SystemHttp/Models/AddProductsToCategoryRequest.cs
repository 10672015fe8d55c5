using System;
using System.Collections.Generic;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of putting products into a category.
    /// </summary>
    public class AddProductsToCategoryRequest
    {
        public IList<Guid> ProductsGuids { get; set; }
    }
}
