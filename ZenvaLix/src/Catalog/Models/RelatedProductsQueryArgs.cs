namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A page of the relations of one product, optionally narrowed to the given related products.
    /// Sort is a sort string; a leading "-" sorts descending.
    /// </summary>
    public class RelatedProductsQueryArgs
    {
        public Guid ProductGuid { get; set; }

        public IList<Guid> RelatedProductGuids { get; set; }

        public string CultureCode { get; set; }

        public int StartAtIndex { get; set; }

        public int Limit { get; set; }

        public string Sort { get; set; }
    }
}
