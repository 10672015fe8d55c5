/*
 * Price group access: an existence check by Guid, and a paged read of PriceGroupDto for a legacy
 * store id, returned as a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IPriceGroupRepository
    {
        bool Exists(Guid priceGroupId, CancellationToken cancellationToken);
        IReadOnlyCollection<PriceGroupDto> Get(int legacyStoreId, int page, int pageSize, CancellationToken cancellationToken);
    }
}
