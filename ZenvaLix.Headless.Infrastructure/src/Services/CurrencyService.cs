/*
 * Answers whether a currency with the given ISO code exists, after requiring an authenticated
 * caller with a clientId claim.
 */
using System;
using System.Threading;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using NHibernate.Linq;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class CurrencyService : ICurrencyService
    {
        private readonly IAuthorizer _authorizer;
        private readonly ICurrencyRepository _currencyRepository;

        public CurrencyService(ICurrencyRepository currencyRepository, IAuthorizer authorizer)
        {
            _currencyRepository = currencyRepository;
            _authorizer = authorizer;
        }

        public bool Exists(Guid storeId, string isoCode, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            // Unlike the other services, the claim is required without a store value, and storeId
            // is not passed to the repository.
            _authorizer.RequireClaim("clientId");
            
            return _currencyRepository.Exists(isoCode, cancellationToken);
        }
    }
}
