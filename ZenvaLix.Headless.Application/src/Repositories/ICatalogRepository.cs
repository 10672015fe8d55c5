/*
 * Catalog data access: an existence check by Guid, and a paged read of CatalogDto filtered by
 * legacy store id and price group, returned as a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface ICatalogRepository
    {
        bool Exists(Guid catalogId, CancellationToken cancellationToken);
        IReadOnlyCollection<CatalogDto> Get(int legacyStoreId, Guid priceGroupId, int page, int pageSize, CancellationToken cancellationToken);
    }
}
