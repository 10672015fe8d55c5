using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The promo codes (voucher codes) to delete, by guid.
    /// </summary>
    public class DeletePromoCodesQueryArgs
    {
        public IList<Guid> PromoCodeGuids { get; set; }
    }
}
