using System;
using System.Collections.Generic;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of taking products out of a category.
    /// </summary>
    public class RemoveProductsFromCategoryRequest
    {
        public IList<Guid> ProductGuids { get; set; }
    }
}
