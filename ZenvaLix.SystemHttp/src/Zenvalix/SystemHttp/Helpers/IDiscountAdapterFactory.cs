/*
 * Declares lookups that return a discount adapter by discount type or by definition GUID, or all
 * adapters as a list.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.SystemHttp.Infrastructure.Adapters;

namespace ZenvaLix.SystemHttp.Helpers
{
    public interface IDiscountAdapterFactory
    {
        IDiscountAdapter GetAdapterForDiscount(Type discountType);
        IDiscountAdapter GetAdapterForDiscount(Guid definitionGuid);
        IList<IDiscountAdapter> GetAllAdaptersForDiscount();
    }
}
