/*
 * Price group service exposing a store-scoped existence check and a
 * PriceGroupsInput-to-PriceGroupsOutput query.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IPriceGroupService
    {
        bool Exists(Guid priceGroupId, Guid storeId, CancellationToken cancellationToken);
        PriceGroupsOutput Get(PriceGroupsInput input, CancellationToken cancellationToken);
    }
}
