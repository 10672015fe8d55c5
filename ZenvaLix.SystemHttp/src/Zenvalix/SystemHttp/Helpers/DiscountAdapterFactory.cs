/*
 * Finds discount adapters by discount type or by definition Guid, or returns all of them. The
 * adapter list is resolved from the container once, when the factory is built. The injected
 * logging service records each lookup that finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.SystemHttp.Infrastructure.Adapters;

namespace ZenvaLix.SystemHttp.Helpers
{
    public class DiscountAdapterFactory : IDiscountAdapterFactory
    {
        [ZenvaLix.Infrastructure.Components.Windsor.Mandatory]
        public ILoggingService LoggingService { get; set; }

        private IList<IDiscountAdapter> DiscountsAdapters { get; } = ObjectFactory.Instance.ResolveAll<IDiscountAdapter>();

        public IDiscountAdapter GetAdapterForDiscount(Type discountType)
        {
            // If several adapters support the type, the last one in resolution order wins. If none
            // does, the miss is logged and null is returned.
            var adapter = DiscountsAdapters.LastOrDefault(x => x.Supports(discountType));

            // LoggingService is used here without a null check, so it must be injected before any
            // lookup can miss.
            if (adapter == null)
                LoggingService.Information<CriteriaAdapterFactory>("Could not find a suitable adapter for discount with type '{discountType}'.", discountType);

            return adapter;
        }

        public IDiscountAdapter GetAdapterForDiscount(Guid definitionGuid)
        {
            var adapter = DiscountsAdapters.LastOrDefault(x => x.Supports(definitionGuid));

            if (adapter == null)
                LoggingService.Information<CriteriaAdapterFactory>("Could not find a suitable adapter for discount with definition '{definitionGuid}'.", definitionGuid);

            return adapter;
        }

        public IList<IDiscountAdapter> GetAllAdaptersForDiscount()
        {
            if (DiscountsAdapters == null)
                LoggingService.Information<CriteriaAdapterFactory>("Could not find any implementations of IDiscountAdapter. Please make sure that the adapters are correctly registered in the IOC configuration.");

            return DiscountsAdapters;
        }
    }
}
