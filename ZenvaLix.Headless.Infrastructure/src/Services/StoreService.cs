/*
 * Reports whether a store exists, but only after the authorizer requires an authenticated caller
 * with a clientId claim equal to the store id's default Guid string form; both checks run before
 * the repository is queried.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class StoreService : IStoreService
    {
        private readonly IAuthorizer _authorizer;
        private readonly IStoreRepository _storeRepository;

        public StoreService(IStoreRepository storeRepository,
            IAuthorizer authorizer)
        {
            _storeRepository = storeRepository;
            _authorizer = authorizer;
        }

        public bool Exists(Guid storeId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());
            return _storeRepository.Exists(storeId, cancellationToken);
        }
    }
}
