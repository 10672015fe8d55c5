namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The Guids given to the inserted codes, in input order.
    /// </summary>
    public class InsertPromoCodesQueryResult
    {
        public IList<Guid> InsertedIds { get; set; }
    }
}
