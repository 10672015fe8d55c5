/*
 * Serves authenticated, paged lists of countries, optionally limited to countries reachable
 * through one store's shipping or payment methods. Get checks authentication and the store claim,
 * validates page size and store id, then turns any incoming paging token into a start offset. It
 * queries non-deleted countries ordered by name, takes one page, maps each to an output DTO and
 * issues a token for the next page. The token carries start offset, page size, store id and filter
 * flag, and is accepted only when the last three match the current request.
 */
using System;
using System.Linq;
using System.Threading;
using AutoMapper;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Common.TypedValue;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Domain.DTOs;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class CountryService : ICountryService
    {
        private readonly IAuthorizer _authorizer;
        private readonly ICountryRepository _countryRepository;
        /// <summary>
        /// Used for the filtered, paged query in Get, while _countryRepository serves only Exists.
        /// </summary>
        private readonly IRepository<Country> _legacyCountryRepository;
        private readonly IMapper _mapper;

        public CountryService(ICountryRepository countryRepository, IAuthorizer authorizer, IRepository<Country> legacyCountryRepository, IMapper mapper)
        {
            _countryRepository = countryRepository ?? throw new ArgumentNullException(nameof(countryRepository));
            _authorizer = authorizer ?? throw new ArgumentNullException(nameof(authorizer));
            _legacyCountryRepository = legacyCountryRepository ?? throw new ArgumentNullException(nameof(legacyCountryRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public bool Exists(Guid countryId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();

            return _countryRepository.Exists(countryId, cancellationToken);
        }

        /// <inheritdoc>
        ///     <cref>
        ///         ICountryRepository.Get(Guid, int, int, CancellationToken)
        ///     </cref>
        /// </inheritdoc>
        public CountriesOutput Get(CountriesInput input, CancellationToken token)
        {
            _authorizer.RequireAuthenticated();
            // The claim is checked against the raw StoreId string, before that string is parsed as
            // a Guid.
            _authorizer.RequireClaim("clientId", input.StoreId);

            
            if (input.MaxItems < 1) throw new InvalidMaxItemsException($"The value of input.MaxItems was out of range {input.MaxItems}");
            // A StoreId that is not a Guid is reported as an unknown store rather than as a format
            // error.
            if (!Guid.TryParse(input.StoreId, out var storeId)) throw new StoreNotFoundException("No store with the Id "+ input.StoreId +" exists");

            var startAt = 0;
            // With no token, startAt stays 0. A token issued for another page size, store or
            // filter setting is rejected, since its offset would point into a different list.
            if (!input.NextPagingToken.IsNullOrWhiteSpace()
                && !TryValidatePagingToken(input.MaxItems, storeId, input.FilterOnStore, input.NextPagingToken, out startAt))
            {
                throw new InvalidPagingTokenException("Not a valid paging token");
            }

            var countriesQuery = _legacyCountryRepository.Select().Where(c => !c.Deleted);
            
            if (input.FilterOnStore)
            {
                // Keeps a country when any shipping method or any payment method lists the store
                // among its eligible catalog groups.
                countriesQuery = countriesQuery
                    .Where(q => q.ShippingMethods.Any(shippingMethod => shippingMethod.EligibleProductCatalogGroups.Any(store => store.Guid == storeId)) ||
                                q.PaymentMethods.Any(paymentMethod => paymentMethod.EligibleProductCatalogGroups.Any(store => store.Guid == storeId)));
            }

            // Ordering by Name gives a stable sequence, so offsets from successive tokens line up.
            // ToFuture hands the query to NHibernate's future batch and GetEnumerable runs it.
            var countriesResult = countriesQuery
                .OrderBy(country => country.Name)
                .Skip(startAt)
                .Take(input.MaxItems)
                .ToFuture()
                .GetEnumerable();
                
            // Calculations for the paging token
            // for the next request.
            var nextPagingToken = GeneratePagingToken(input.NextPagingToken.IsNullOrWhiteSpace() ? 0 : startAt, input.MaxItems, storeId, input.FilterOnStore, countriesResult.Count());

            // Mapping runs lazily over the page already fetched; ToArray below materialises it.
            var countries = countriesResult.Select(country => _mapper.Map<CountryOutput>(country));
            return new CountriesOutput
            {
                NextPagingToken = nextPagingToken,
                Countries = countries.ToArray()
            };
        }

        /// <summary>
        /// Returns null when the page came back shorter than maxItems, meaning the list is used up.
        /// Example: maxItems 10 at index 20 returning 10 rows gives a token starting at 30;
        /// returning 7 rows gives null. A full last page still yields a token, whose request then
        /// returns an empty page and null.
        /// </summary>
        private static string? GeneratePagingToken(int atIndex, int maxItems, Guid storeId, bool filterOnStore, int countryCount)
        {
            // countryCount cannot be greater than maxItems if so we have run out of countries
            if (maxItems > countryCount) return null;

            return CountriesPagingToken.Create(atIndex + maxItems, maxItems, storeId, filterOnStore);
        }

        private static bool TryValidatePagingToken(int maxItems, Guid storeId, bool filterOnStore, string token, out int startAt)
        {
            // Set to -1 on rejection; the caller throws before using it.
            startAt = -1;

            // Malformed token text throws InvalidPagingTokenException here instead of returning
            // false.
            var pagingToken = CountriesPagingToken.Deserialize(token);

            if (pagingToken.MaxItems != maxItems || pagingToken.FilterOnStore != filterOnStore || pagingToken.StoreId != storeId)
            {
                return false;
            }

            startAt = pagingToken.StartAt;
            return true;
        }

        /// <summary>
        /// The base type receives the four parts as strings from Serialize and holds the combined
        /// value that the client gets back as the token string.
        /// </summary>
        private class CountriesPagingToken : CompositeTypedValue<CountriesPagingToken>
        {
            public readonly bool FilterOnStore;
            public readonly int MaxItems;
            public readonly int StartAt;
            public readonly Guid StoreId;

            private CountriesPagingToken(int startAt, int maxItems, Guid storeId, bool filterOnStore)
                : base(Serialize(startAt, maxItems, storeId, filterOnStore))
            {
                StartAt = startAt;
                MaxItems = maxItems;
                StoreId = storeId;
                FilterOnStore = filterOnStore;
            }

            public static CountriesPagingToken Create(int startAt, int maxItems, Guid storeId, bool filterOnStore)
            {
                return new CountriesPagingToken(startAt, maxItems, storeId, filterOnStore);
            }

            /// <summary>
            /// A FormatException from the base's split is rewrapped so every token failure surfaces
            /// as InvalidPagingTokenException. Parts are read by position, so their order must
            /// match Serialize.
            /// </summary>
            public static CountriesPagingToken Deserialize(string token)
            {
                string[] split;
                try
                {
                    split = SplitInput(token);
                }
                catch (FormatException ex)
                {
                    throw new InvalidPagingTokenException(ex.Message, ex);
                }

                if(!int.TryParse(split[0], out var startAt))
                    throw new InvalidPagingTokenException("Could not parse startAt as int");
                if (!int.TryParse(split[1], out var maxItems))
                    throw new InvalidPagingTokenException("Could not parse maxItems as int");
                if (!Guid.TryParse(split[2], out var storeId))
                    throw new InvalidPagingTokenException("Could not parse storeId as Guid");
                if (!bool.TryParse(split[3], out var filterOnStore))
                    throw new InvalidPagingTokenException("Could not parse filterOnStore as bool");

                return new CountriesPagingToken(startAt, maxItems, storeId, filterOnStore);
            }

            /// <summary>
            /// This array's order defines the token layout that Deserialize reads by index; bool is
            /// written as True or False, which bool.TryParse accepts.
            /// </summary>
            private static string[] Serialize(int startAt, int maxItems, Guid storeId, bool filterOnStore)
            {
                return new[]
                {
                    $"{startAt}",
                    $"{maxItems}",
                    $"{storeId}",
                    $"{filterOnStore}"
                };
            }
        }
    }
}
