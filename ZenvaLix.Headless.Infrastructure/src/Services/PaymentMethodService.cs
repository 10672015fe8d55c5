/*
 * Lists the payment methods a store offers in a given country, one page at a time, and checks
 * whether one exists. Get validates the page size, the country and the optional price group, then
 * decodes any paging token. It queries the legacy payment method repository with Skip and Take and
 * turns each entity into output through MapTo. MapTo adds properties, an image URL, a
 * culture-specific display name and fees. The next token uses the same offset-plus-page-size
 * scheme as the catalog listing, built by GeneratePagingToken and the nested
 * PaymentMethodsPagingToken and bound to store and country.
 */
using AutoMapper;
using System;
using System.Linq;
using System.Threading;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Common.TypedValue;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class PaymentMethodService : IPaymentMethodService
    {
        private readonly IAuthorizer _authorizer;
        private readonly ICountryRepository _countryRepository;
        private readonly IImageService _imageService;
        private readonly IMapper _mapper;
        private readonly IRepository<PaymentMethod> _paymentMethodLegacyRepository;

        private readonly IPaymentMethodRepository _paymentMethodRepository;

        private readonly IRepository<PriceGroup> _priceGroupLegacyRepository;

        public PaymentMethodService(
            IPaymentMethodRepository paymentMethodRepository,
            IAuthorizer authorizer,
            ICountryRepository countryRepository,
            IRepository<PaymentMethod> paymentMethodLegacyRepository,
            IMapper mapper, IImageService imageService, IRepository<PriceGroup> priceGroupLegacyRepository)
        {
            _paymentMethodRepository = paymentMethodRepository;
            _authorizer = authorizer;
            _countryRepository = countryRepository;
            _paymentMethodLegacyRepository = paymentMethodLegacyRepository;
            _mapper = mapper;
            this._imageService = imageService;
            _priceGroupLegacyRepository = priceGroupLegacyRepository;
        }

        public bool Exists(Guid paymentMethodId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());

            return _paymentMethodRepository.Exists(paymentMethodId, legacyStoreId, cancellationToken);
        }

        public PaymentMethodsOutput Get(PaymentMethodsInput input, CancellationToken token)
        {
            if (input == null) throw new ArgumentNullException(nameof(input));
            if (input.MaxItems < 1)
                throw new InvalidMaxItemsException($"The value of input.MaxItems was out of range {input.MaxItems}");
            // The country must exist even on later pages, and a missing country fails before the
            // price group or token is looked at.
            if (!_countryRepository.Exists(input.CountryId, token)) throw new CountryNotFoundException("Country does not exist.");

            PriceGroup priceGroup = null;

            // A price group is optional. When given, it must exist, and it then narrows each
            // method's fees to that group in MapTo.
            if (input.PriceGroupId.HasValue)
            {
                priceGroup = _priceGroupLegacyRepository.SingleOrDefault(p => p.Guid == input.PriceGroupId);

                if (priceGroup == null)
                {
                    throw new PriceGroupNotFoundException("PriceGroup does not exist.");
                }
            }


            var startAt = 0;
            // The token is bound to page size, store and country only, so the same token is
            // accepted with a different price group or culture.
            if (!string.IsNullOrWhiteSpace(input.NextPagingToken) &&
                !TryValidatePagingToken(
                    input.MaxItems,
                    input.StoreId,
                    input.CountryId,
                    input.NextPagingToken, out startAt))
                throw new InvalidPagingTokenException("Not a valid paging token");

          // Only enabled, undeleted methods that list both this store and this country as eligible
          // count towards the page, since Skip and Take apply after that filter.
          var paymentMethods = _paymentMethodLegacyRepository.Select()
            .Where(x => x.EligibleProductCatalogGroups.Any(pcg => pcg.Guid == input.StoreId) &&
                x.Enabled == true &&
                x.Deleted == false &&
                x.EligibleCountries.Any(country => country.Guid == input.CountryId))
            .Skip(startAt)
            .Take(input.MaxItems)
            .Select(pm => MapTo(pm, priceGroup, input.CultureCode, input.Domain))
            .ToArray();

            // Example: MaxItems 5 with no token and 5 methods returned gives a token at offset 5,
            // while 3 returned gives null.
            var nextPagingToken = GeneratePagingToken(
                !string.IsNullOrWhiteSpace(input.NextPagingToken) ? startAt : 0,
                input.MaxItems,
                input.StoreId,
                input.CountryId,
                paymentMethods.Length
            );

            return new PaymentMethodsOutput {PaymentMethods = paymentMethods, NextPagingToken = nextPagingToken};
        }

        private PaymentMethodOutput MapTo(PaymentMethod paymentMethod, PriceGroup priceGroup, string cultureCode, string domain)
        {
            // Null input maps to null rather than throwing.
            if (paymentMethod == null)
                return null;

            var result = _mapper.Map<PaymentMethodOutput>(paymentMethod);

            // Only properties whose owning method's Guid equals the mapped Id are kept.
            result.PaymentMethodProperties = paymentMethod.PaymentMethodProperties
                                                  .Where(p => p.PaymentMethod.Guid == result.Id)
                                                  .Select(p => _mapper.Map<PaymentMethodPropertyOutput>(p))
                                                  .ToArray();


            // Relative image URLs are prefixed with the request's domain by ToFullUrl.
            var image = _imageService.GetImage(paymentMethod.ImageMediaId);
            var url = image?.Url;
            result.ImageUrl = ToFullUrl(url, domain);



            var description = paymentMethod.GetDescription(cultureCode);
            result.DisplayName = description?.DisplayName;

            // With a price group, the output has at most one fee: that group's, or an empty array
            // when the method has none for it. Without a price group, every fee of the method is
            // mapped.
            if (priceGroup != null)
            {
                var fee = paymentMethod.GetFeeForPriceGroup(priceGroup);
                if (fee == null)
                {
                    result.Fees = Array.Empty<FeeOutput>();
                    return result;
                }
                result.Fees = new[]
                {
                    new FeeOutput
                    {
                        Amount = fee.Fee,
                        PriceGroupId = fee.PriceGroup.Guid
                    }
                };
            }
            else
            {
                result.Fees = _mapper.Map<FeeOutput[]>(paymentMethod.PaymentMethodFees);
            }

            return result;
        }

        private static string GeneratePagingToken(int atIndex, int maxItems, Guid storeId, Guid countryId, int paymentMethodsCount)
        {

            // A short page ends paging with a null token, while a full page always yields one,
            // even if nothing follows.
            if (maxItems > paymentMethodsCount)
                return null;

            return PaymentMethodsPagingToken.Create(atIndex + maxItems, maxItems, storeId, countryId);
        }

        /// <summary>
        /// Returns the full url
        /// </summary>
        /// <param name="url">Assume the url is either absolute (starting with http) or relative to the domain</param>
        /// <param name="domain">The domain prepended to relative urls</param>
        /// <returns>Url prefixed with the domain</returns>
        private static string ToFullUrl(string url, string domain)
        {
            // The prefix test also matches https URLs. A relative value is joined to domain by
            // plain concatenation, so domain must supply any separator.
            if (url?.StartsWith("http") == true)
            {
                return url;
            }

            return domain + url;
        }

        private static bool TryValidatePagingToken(int maxItems, Guid storeId, Guid countryId, string token, out int startAt)
        {
            startAt = -1;
            var pagingToken = PaymentMethodsPagingToken.Deserialize(token);
            // A mismatch returns false and Get throws InvalidPagingTokenException, while a token
            // that cannot be parsed throws from Deserialize instead.
            if (pagingToken.MaxItems != maxItems ||
                pagingToken.StoreId != storeId ||
                pagingToken.CountryId != countryId)
                return false;

            startAt = pagingToken.StartAt;
            return true;
        }

        /// <summary>
        /// Holds the offset, page size, store and country of the next page. The base class gets
        /// them in Serialize's order, and Deserialize reads them back by position.
        /// </summary>
        private class PaymentMethodsPagingToken : CompositeTypedValue<PaymentMethodsPagingToken>
        {
            public readonly Guid CountryId;
            public readonly int MaxItems;
            public readonly int StartAt;
            public readonly Guid StoreId;

            private PaymentMethodsPagingToken(int startAt, int maxItems, Guid storeId, Guid countryId)
                : base(Serialize(startAt, maxItems, storeId, countryId))
            {
                StartAt = startAt;
                MaxItems = maxItems;
                StoreId = storeId;
                CountryId = countryId;
            }

            public static PaymentMethodsPagingToken Create(int startAt, int maxItems, Guid storeId, Guid countryId)
            {
                return new PaymentMethodsPagingToken(startAt, maxItems, storeId, countryId);
            }

            public static PaymentMethodsPagingToken Deserialize(string token)
            {
                string[] tokenSplit;
                try
                {
                    tokenSplit = SplitInput(token);
                }
                catch (FormatException e)
                {
                    // Splitting errors are rethrown as InvalidPagingTokenException, so every
                    // malformed token fails with one exception type.
                    throw new InvalidPagingTokenException(e.Message, e);
                }

                if (!int.TryParse(tokenSplit[0], out var offset)) throw new InvalidPagingTokenException("Could not parse startAt as int");

                if (!int.TryParse(tokenSplit[1], out var maxItems)) throw new InvalidPagingTokenException("Could not parse maxItems as int");

                if (!Guid.TryParse(tokenSplit[2], out var storeId)) throw new InvalidPagingTokenException("Could not parse storeId as Guid");
                if (!Guid.TryParse(tokenSplit[3], out var countryId)) throw new InvalidPagingTokenException("Could not parse countryId as Guid");

                return new PaymentMethodsPagingToken(offset, maxItems, storeId, countryId);
            }

            private static string[] Serialize(int startAt, int maxItems, Guid storeId, Guid countryId)
            {
                return new[]
                {
                    $"{startAt}",
                    $"{maxItems}",
                    $"{storeId}",
                    $"{countryId}"
                };
            }
        }
    }
}
