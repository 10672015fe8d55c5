using System;
using System.Collections.Generic;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.Marketing
{
    /// <summary>
    /// Adds promo codes to a promo code criterion (voucher target) and returns the guids of the
    /// codes added.
    /// </summary>
    public interface ICreatePromoCodes
    {
        IList<Guid> CreateNewPromoCodes(Guid criteriaGuid, IList<CreatePromoCodeRequest> promoCodes);
    }
}
