/*
 * Catalog service offering a store-scoped existence check and a CatalogsInput-to-CatalogsOutput
 * query.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface ICatalogService
    {
        bool Exists(Guid catalogId, Guid storeId, CancellationToken cancellationToken);
        CatalogsOutput Get(CatalogsInput input, CancellationToken cancellationToken);
    }
}
