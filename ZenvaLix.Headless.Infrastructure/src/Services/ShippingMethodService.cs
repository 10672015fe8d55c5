/*
 * Lists the shipping methods available to a store and country, priced in one price group, one page
 * at a time. Get validates the input and any paging token, checks that the country and price group
 * exist, then queries shipping methods in a stateless session ordered by name with Skip and Take,
 * and maps each one through MapTo. Paging is carried by an opaque token that records the next
 * start index together with the page size, store, price group, culture and country. A token is
 * accepted only when all of these match the current request.
 */
using System;
using System.Linq;
using System.Threading;
using AutoMapper;
using NHibernate.Linq;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Common.TypedValue;
using ZenvaLix.Headless.Domain;
using ShippingMethod = ZenvaLix.EntitiesV2.ShippingMethod;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class ShippingMethodService : IShippingMethodService
    {
        private readonly ICountryRepository _countryRepository;
        private readonly IImageService _imageService;
        private readonly IMapper _mapper;
        private readonly IRepository<PriceGroup> _priceGroupLegacyRepository;
        private readonly IPriceGroupRepository _priceGroupRepository;
        private readonly IShippingMethodRepository _shippingMethodRepository;
        private readonly IStatelessSessionProvider _statelessSessionProvider;

        public ShippingMethodService(
            IShippingMethodRepository shippingMethodRepository,
            ICountryRepository countryRepository,
            IPriceGroupRepository priceGroupRepository,
            IMapper mapper,
            IRepository<PriceGroup> priceGroupLegacyRepository,
            IImageService imageService,
            IStatelessSessionProvider statelessSessionProvider)
        {
            _shippingMethodRepository = shippingMethodRepository;
            _countryRepository = countryRepository;
            _priceGroupRepository = priceGroupRepository;
            _mapper = mapper;
            _priceGroupLegacyRepository = priceGroupLegacyRepository;
            _imageService = imageService;
            _statelessSessionProvider = statelessSessionProvider;
        }

        /// <summary>
        /// Paging token whose value is the six fields produced by Serialize and passed to the base
        /// typed value; Deserialize rebuilds the typed fields from that value.
        /// </summary>
        class ShippingMethodPagingToken : CompositeTypedValue<ShippingMethodPagingToken>
        {
            public readonly string CountryId;
            public readonly string CultureCode;
            public readonly int MaxItems;
            public readonly string PriceGroupId;
            public readonly int StartAt;
            public readonly Guid StoreId;

            private ShippingMethodPagingToken(int startAt, int maxItems, Guid storeId, string priceGroupId,
                string cultureCode, string countryId) :
                base(Serialize(startAt, maxItems, storeId, priceGroupId, cultureCode, countryId))
            {
                StartAt = startAt;
                MaxItems = maxItems;
                StoreId = storeId;
                CountryId = countryId;
                CultureCode = cultureCode;
                PriceGroupId = priceGroupId;
            }

            public static ShippingMethodPagingToken Create(int startAt, int maxItems, Guid storeId,
                string priceGroupId, string cultureCode, string countryId)
            {
                return new ShippingMethodPagingToken(startAt, maxItems, storeId, priceGroupId, cultureCode, countryId);
            }

            /// <summary>
            /// Format errors from SplitInput are rethrown as InvalidPagingTokenException; parts 0
            /// to 2 must parse as int, int and Guid, while parts 3 to 5 are taken as text
            /// unchanged.
            /// </summary>
            public static ShippingMethodPagingToken Deserialize(string token)
            {
                string[] inputs;
                try
                {
                    inputs = SplitInput(token);
                }
                catch (FormatException ex)
                {
                    throw new InvalidPagingTokenException(ex.Message, ex);
                }

                if (!int.TryParse(inputs[0], out var startAt))
                {
                    throw new InvalidPagingTokenException("Could not parse startAt as int");
                }

                if (!int.TryParse(inputs[1], out var maxItems))
                {
                    throw new InvalidPagingTokenException("Could not parse maxItems as int");
                }

                if (!Guid.TryParse(inputs[2], out var storeId))
                {
                    throw new InvalidPagingTokenException("Could not parse storeId as Guid");
                }

                return new ShippingMethodPagingToken(startAt, maxItems, storeId,
                    inputs[3], inputs[4], inputs[5]);
            }

            /// <summary>
            /// The positions here (startAt, maxItems, storeId, priceGroupId, cultureCode,
            /// countryId) are the indexes Deserialize reads, so both must change together; null
            /// strings are stored as empty strings.
            /// </summary>
            private static string[] Serialize(int startAt, int maxItems, Guid storeId,
                string priceGroupId, string cultureCode, string countryId)
            {
                return new[]
                {
                    $"{startAt}",
                    $"{maxItems}",
                    $"{storeId}",
                    priceGroupId ?? "",
                    cultureCode ?? "",
                    countryId ?? ""
                };
            }
        }

        public bool Exists(Guid shippingMethodId, int legacyStoreId, CancellationToken cancellationToken)
        {
            return _shippingMethodRepository.Exists(shippingMethodId, legacyStoreId, cancellationToken);
        }

        public ShippingMethodsOutput Get(ShippingMethodsInput input, CancellationToken token)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // MaxItems is both the page size passed to Take and part of the token, so it must be
            // at least 1.
            if (input.MaxItems < 1)
            {
                throw new InvalidMaxItemsException($"The value of input.MaxItems was out of range {input.MaxItems}");
            }

            // The raw strings, not the parsed Guids, are what the paging token stores and compares
            // against the next request.
            var hasCountryId = Guid.TryParse(input.CountryId, out var countryId);
            var hasPriceGroup = Guid.TryParse(input.PriceGroupId, out var priceGroupId);

            if (!hasCountryId)
            {
                throw new CountryNotFoundException("Country does not exist.");
            }

            if (!hasPriceGroup)
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }
            
            // Stays 0 on the first page: with no token the && short-circuits,
            // TryValidatePagingToken never runs, and startAt is not overwritten.
            var startAt = 0;

            // A token whose recorded parameters differ from this request is rejected rather than
            // ignored, so changing filters or page size requires starting without a token.
            if (!input.NextPagingToken.IsNullOrWhiteSpace() && !TryValidatePagingToken(input.MaxItems, input.StoreId,
                input.PriceGroupId, input.CultureCode, input.CountryId, input.NextPagingToken, out startAt))
            {
                throw new InvalidPagingTokenException("Not a valid paging token");
            }

            var countryExists = _countryRepository.Exists(countryId, token);
            var priceGroupExists = _priceGroupRepository.Exists(priceGroupId, token);

            if (countryExists == false)
            {
                throw new CountryNotFoundException("Country does not exist.");
            }

            if (priceGroupExists == false)
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }

            using (var session = _statelessSessionProvider.GetStatelessSession())
            {
                // Filters by store, country and not Deleted, and eagerly fetches descriptions and
                // prices with their price group so MapTo reads them from this result. Ordering by
                // Name keeps pages consistent; for example, startAt 20 with MaxItems 10 returns
                // the 21st to 30th methods by name.
                var shippingMethods = session.Query<ShippingMethod>()
                    .Where(x => x.EligibleProductCatalogGroups.Any(pcg => pcg.Guid == input.StoreId) &&
                                x.EligibleCountries.Any(c => c.Guid == countryId) &&
                                !x.Deleted)
                    .FetchMany(x => x.ShippingMethodDescriptions)
                    .FetchMany(x => x.ShippingMethodPrices)
                    .ThenFetch(x => x.PriceGroup)
                    .OrderBy(x => x.Name).Skip(startAt).Take(input.MaxItems)
                    .ToList();

                // The entity itself is needed because MapTo reads its Currency and Guid, not just
                // whether it exists.
                var priceGroup = _priceGroupLegacyRepository
                    .Select(p => p.Guid == priceGroupId)
                    .SingleOrDefault();
                
                
                // The next token starts at startAt + MaxItems; GeneratePagingToken decides from
                // the fetched count whether any token is issued.
                var pagingToken = GeneratePagingToken(input.NextPagingToken.IsNullOrWhiteSpace() ? 0 : startAt,
                    input.MaxItems, input.StoreId, input.PriceGroupId, input.CultureCode, input.CountryId,
                    shippingMethods.Count());

                var outputs = shippingMethods.Select(s => MapTo(s, priceGroup, input.CultureCode, input.Domain))
                    .ToArray();
                return new ShippingMethodsOutput
                {
                    NextPagingToken = pagingToken,
                    ShippingMethods = outputs
                };
            }
        }

        /// <summary>
        /// Fills the image URL, currency, localized texts and the price for the requested price
        /// group; a method with no price in that group throws, which fails the whole page.
        /// </summary>
        private ShippingMethodOutput MapTo(ShippingMethod shippingMethod, PriceGroup priceGroup, string cultureCode, string domain)
        {
            if (shippingMethod == null)
            {
                return null;
            }

            var output = _mapper.Map<ShippingMethodOutput>(shippingMethod);
            var file = _imageService.GetImage(shippingMethod.ImageMediaId);
            output.ImageUrl = ToFullUrl(file?.Url, domain);
            // The currency comes from the requested price group and is therefore the same for
            // every method on the page.
            output.Currency = priceGroup.Currency.ISOCode;

            // When GetDescription finds no text for the culture, DisplayName and Description stay
            // null.
            var description = shippingMethod.GetDescription(cultureCode);
            output.DisplayName = description?.DisplayName;
            output.Description = description?.Description;

            var shippingMethodPrice = shippingMethod.ShippingMethodPrices.FirstOrDefault(x => x.PriceGroup.Guid == priceGroup.Guid);
            if (shippingMethodPrice == null)
            {
                throw new ShippingMethodPriceNotFoundException("Shipping method price does not exist.");
            }

            output.Amount = shippingMethodPrice.Price;

            return output;
        }

        /// <summary>
        /// Returns null when fewer items than the page size were fetched, which marks the last
        /// page. For example, with atIndex 20 and maxItems 10, fetching 10 gives a token with
        /// StartAt 30, while fetching 7 gives null. When exactly maxItems are fetched, a token is
        /// issued even if the next page turns out empty. countryCount receives the number of
        /// shipping methods fetched.
        /// </summary>
        private static string GeneratePagingToken(int atIndex, int maxItems, Guid storeId, string priceGroupId,
            string cultureCode, string countryId, int countryCount)
        {
            if (maxItems > countryCount)
            {
                return null;
            }

            return (string)ShippingMethodPagingToken
                .Create(atIndex + maxItems, maxItems, storeId, priceGroupId, cultureCode, countryId);
        }

        /// <summary>
        /// Values starting with "http" are kept as absolute URLs; otherwise domain is prefixed, so
        /// "/img/a.png" becomes domain + "/img/a.png", and a null url yields domain alone because
        /// concatenating null adds nothing.
        /// </summary>
        private static string ToFullUrl(string url, string domain)
        {
            if (url?.StartsWith("http") == true)
            {
                return url;
            }

            return domain + url;
        }

        /// <summary>
        /// An unparsable token throws InvalidPagingTokenException from Deserialize; a parameter
        /// mismatch returns false with startAt left at -1.
        /// </summary>
        private static bool TryValidatePagingToken(int maxItems, Guid storeId, string priceGroupId, string cultureCode, string countryId,
            string token, out int startAt)
        {
            startAt = -1;

            var decoded = ShippingMethodPagingToken.Deserialize(token);

            if (decoded.MaxItems != maxItems ||
                decoded.PriceGroupId != priceGroupId ||
                decoded.CultureCode != cultureCode ||
                decoded.CountryId != countryId ||
                decoded.StoreId != storeId)
            {
                return false;
            }

            startAt = decoded.StartAt;
            return true;
        }
    }
}
