using System;
using System.Collections.Generic;
using Zenvalix.SystemHttp.Infrastructure.Adapters;

namespace Zenvalix.SystemHttp.Helpers
{
    /// <summary>
    /// Looks up the adapters that handle each discount type.
    /// </summary>
    public interface IDiscountAdapterFactory
    {
        IDiscountAdapter GetAdapterForDiscount(Type discountType);
        IDiscountAdapter GetAdapterForDiscount(Guid definitionGuid);
        IList<IDiscountAdapter> GetAllAdaptersForDiscount();
    }
}
