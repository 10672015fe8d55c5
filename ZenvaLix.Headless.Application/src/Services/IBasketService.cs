/*
 * Basket operations. Every method takes both a store Guid and a legacy store id, whereas
 * IBasketRepository takes only the legacy id. Promotion code add, list and remove each return a
 * read-only collection of strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IBasketService
    {
        /// <summary>
        /// Applying a code also needs a culture string and a price group Guid, which
        /// GetPromotionCodes does not take.
        /// </summary>
        IReadOnlyCollection<string> ApplyPromotionCode(
            string code,
            string culture,
            Guid priceGroupId,
            Guid basketId,
            Guid storeId,
            int legacyStoreId,
            CancellationToken cancellation);

        bool Exists(Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
        GetBasketOutput Get(Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
        IReadOnlyCollection<string> GetPromotionCodes(Guid basketId, Guid storeId, int legacyStoreId,
            CancellationToken cancellation);

        bool HasBillingAddress(Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
        /// <summary>
        /// Same parameter shape as ApplyPromotionCode, with the basket id named basketGuid and the
        /// token named token.
        /// </summary>
        IReadOnlyCollection<string> RemovePromotionCode(
            string code,
            string culture,
            Guid priceGroupId,
            Guid basketGuid,
            Guid storeId,
            int legacyStoreId,
            CancellationToken token);
    }
}
