/*
 * Handles basket operations for a store: it checks whether a basket exists, returns a mapped
 * basket, and reads, adds and removes promotion codes. Those codes are kept as a comma-separated
 * "voucherCodes" order property on the basket. Every public method first calls IsAuthenticated,
 * either directly or through Exists, before it touches a repository or pipeline. A code is added
 * only if its voucher still has uses left, belongs to the store's catalog groups when any are set,
 * and has an active campaign and campaign item by the system clock. After codes change, the basket
 * is saved, run through the basket pipeline, and its codes are read back from the order
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using AutoMapper;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using Campaign = ZenvaLix.EntitiesV2.Campaign;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class BasketService : IBasketService
    {
        private readonly IAuthorizer _authorizer;
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IBasketRepository _basketRepository;
        private readonly IGetBasketPipeline _getBasketPipeline;
        private readonly IMapper _mapper;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly ISystemClock _systemClock;
        private readonly IRepository<VoucherCode> _voucherCodeRepository;

        public BasketService(IAuthorizer authorizer, IBasketRepository basketRepository,
            IGetBasketPipeline getBasketPipeline, IMapper mapper,
            IRepository<VoucherCode> voucherCodeRepository,
            IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline,
            IRepository<PriceGroup> priceGroupRepository,
            ISystemClock systemClock)
        {
            _authorizer = authorizer ?? throw new ArgumentNullException(nameof(authorizer));
            _basketRepository = basketRepository;
            _getBasketPipeline = getBasketPipeline;
            _mapper = mapper;
            _voucherCodeRepository = voucherCodeRepository ?? throw new ArgumentNullException(nameof(voucherCodeRepository));
            _basketPipeline = basketPipeline ?? throw new ArgumentNullException(nameof(basketPipeline));
            _priceGroupRepository = priceGroupRepository ?? throw new ArgumentNullException(nameof(priceGroupRepository));
            _systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));
        }

        /// <summary>
        /// Returns the basket's codes after adding code. It throws for a blank code, a missing
        /// basket, an unknown price group, an unknown or used-up voucher, another store's voucher
        /// or an inactive campaign.
        /// </summary>
        public IReadOnlyCollection<string> ApplyPromotionCode(string code, string culture,
            Guid priceGroupId, Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellation)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new PromotionCodeException($"Promotion code {code} does not exist");
            }

            // Exists runs the store authorization checks, so those checks come before the price
            // group query below.
            var basketExist = Exists(basketId, storeId, legacyStoreId, cancellation);

            // ToFutureValue defers the query until .Value is read, which happens straight away.
            // SingleOrDefault throws if two price groups share the Guid.
            var priceGroup = _priceGroupRepository.Select().ToFutureValue(val => val.SingleOrDefault(pg => pg.Guid == priceGroupId)).Value;


            if (!basketExist)
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            if (priceGroup == null)
            {
                throw new PriceGroupNotFoundException(nameof(priceGroup));
            }

            var basket = _getBasketPipeline.Execute(basketId, cancellation);

            var codes = basket["voucherCodes"];

            // Matching is exact and case-sensitive on the split parts. With "A,B" stored and code
            // "B", the method returns ["A","B"] without saving or running the pipeline.
            if (!string.IsNullOrWhiteSpace(codes) && codes.Split(',').Contains(code))
            {
                // All "voucherCodes" properties are joined and then split with empty entries
                // dropped, so a stored ",A" comes back as ["A"].
                return basket.OrderProperties.Where(x => x.Key == "voucherCodes").Select(x => x.Value).Join(",").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }


            // Fetch/ThenFetch load VoucherTarget, CampaignItem and Campaign with the voucher,
            // which the checks below read. A voucher whose NumberUsed has reached MaxUses does not
            // match and is reported as not existing.
            var voucherCode =
                _voucherCodeRepository.Select().Fetch(x => x.VoucherTarget).ThenFetch(x => x.CampaignItem)
                    .ThenFetch(x => x.Campaign).FirstOrDefault(x => x.Code == code && x.NumberUsed < x.MaxUses);

            if (voucherCode == null)
            {
                throw new PromotionCodeException($"Promotion code {code} does not exist");
            }


            // A campaign with no ProductCatalogGroups applies to every store. Otherwise storeId
            // must equal one group's Guid. A mismatch gives the same message as an unknown code.
            if (voucherCode.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.Any() && voucherCode.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.All(x => x.Guid != storeId))
            {
                throw new PromotionCodeException($"Promotion code {code} does not exist");
            }


            // Both checks must pass: the campaign must be enabled and inside its time window, and
            // its campaign item must also be enabled.
            if (!IsActive(voucherCode.VoucherTarget.CampaignItem.Campaign) ||
                !voucherCode.VoucherTarget.CampaignItem.Enabled)
                throw new PromotionCodeException($"Promotion code {code} is not active");

            // Rebuilding the list drops empty entries, so "A,,B" plus code "C" is stored as
            // "A,B,C".
            var currentPromoCodes = basket.OrderProperties.Where(x => x.Key == "voucherCodes").Select(x => x.Value).Join(",").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            basket["voucherCodes"] = currentPromoCodes.Append(code).Join(",");

            // The basket is saved before the pipeline runs, so the new code is stored even if a
            // later step throws.
            basket.Save();

            var basketRequest = new BasketRequest
            {
                Culture = new CultureInfo(culture),
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = basket
            };

            var basketResponse = new BasketResponse();

            // The response object is not read afterwards. The returned list comes from the
            // basket's order properties, so any pipeline change to "voucherCodes" shows in the
            // result.
            _basketPipeline.Execute(new BasketPipelineArgs(basketRequest, basketResponse));

            return basket.OrderProperties.Where(x =>
                    x.Key == "voucherCodes")
                .Select(x => x.Value).Join(",")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        }

        /// <summary>
        /// storeId is used only for the claim check. The repository lookup is keyed by basketId and
        /// legacyStoreId.
        /// </summary>
        public bool Exists(Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken)
        {
            IsAuthenticated(storeId);


            return _basketRepository.Exists(basketId, legacyStoreId, cancellationToken);
        }

        /// <summary>
        /// Throws BasketNotFoundException when the basket is missing. Basket and line properties
        /// are mapped separately from the main AutoMapper call.
        /// </summary>
        public GetBasketOutput Get(Guid basketId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken)
        {
            var basketExist = Exists(basketId, storeId, legacyStoreId, cancellationToken);

            if (!basketExist)
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            var basket = _getBasketPipeline.Execute(basketId, cancellationToken);

            var mappedBasket = _mapper.Map<GetBasketOutput>(basket);

            mappedBasket.BasketProperties = (basket.OrderProperties).Select(o => _mapper.Map<OrderPropertyOutput>(o)).ToArray();
            // A null OrderLines is treated as empty. Mapped lines are matched to entities by Id
            // equal to Guid, and a line with no matching entity keeps whatever properties the
            // mapper gave it.
            foreach (var orderLine in mappedBasket.OrderLines ?? new List<OrderLineOutput>())
            {
                var orderLineEntity = basket.OrderLines.FirstOrDefault(x => x.Guid == orderLine.Id);
                if (orderLineEntity != null)
                {
                    orderLine.OrderLineProperties = (orderLineEntity.OrderProperties).Select(o => _mapper.Map<OrderPropertyOutput>(o))
                        .ToArray();
                }
            }

            return mappedBasket;
        }

        public IReadOnlyCollection<string> GetPromotionCodes(Guid basketId, Guid storeId, int legacyStoreId,
            CancellationToken cancellation)
        {
            if (!Exists(basketId, storeId, legacyStoreId, cancellation))
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            // When OrderProperties is null, the null-conditional chain yields null and the method
            // returns an empty array.
            var promotioncodes = _getBasketPipeline.Execute(basketId, cancellation).OrderProperties?.Where(x =>
                x.Key == "voucherCodes").Select(x => x.Value).Join(",").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            return promotioncodes ?? Array.Empty<string>();
        }

        /// <summary>
        /// Unlike Get, this does not check that the basket exists before asking the repository.
        /// </summary>
        public bool HasBillingAddress(Guid basketId, Guid storeId, int legacyStoreId,
            CancellationToken cancellationToken)
        {
            IsAuthenticated(storeId);


            return _basketRepository.HasBillingAddress(basketId, legacyStoreId, cancellationToken);
        }

        /// <summary>
        /// No voucher lookup or campaign check is made here. Removing a code that is not in the
        /// list still saves the basket and runs the pipeline.
        /// </summary>
        public IReadOnlyCollection<string> RemovePromotionCode(string code, string culture, Guid priceGroupId,
            Guid basketId,
            Guid storeId, int legacyStoreId, CancellationToken token)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new PromotionCodeException($"Promotion code {code} does not exist");
            }

            var basketExist = Exists(basketId, storeId, legacyStoreId, token);

            var priceGroup = _priceGroupRepository.Select().ToFutureValue(val => val.SingleOrDefault(pg => pg.Guid == priceGroupId)).Value;

            if (!basketExist)
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            if (priceGroup == null)
            {
                throw new PriceGroupNotFoundException(nameof(priceGroup));
            }

            var basket = _getBasketPipeline.Execute(basketId, token);

            var codes = basket["voucherCodes"];

            // When the basket has no "voucherCodes" property, the method returns without saving or
            // running the pipeline.
            if (codes == null) return Array.Empty<string>();

            // Every exact, case-sensitive match is removed, so "A,B,A" minus "A" becomes "B".
            // Removing the last code stores an empty string, not null.
            basket["voucherCodes"] =
                codes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(c => !c.Equals(code)).Join(",");

            basket.Save();

            var basketRequest = new BasketRequest
            {
                Culture = new CultureInfo(culture),
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = basket
            };

            var basketResponse = new BasketResponse();

            _basketPipeline.Execute(new BasketPipelineArgs(basketRequest, basketResponse));

            return basket.OrderProperties.Where(x =>
                    x.Key == "voucherCodes")
                .Select(x => x.Value).Join(",")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private bool IsActive(Campaign campaign)
        {
            // The time window is checked first; Enabled is read only if the campaign is inside it.
            return IsWithinTimeRange(campaign) && campaign.Enabled;
        }

        private void IsAuthenticated(Guid storeId)
        {
            _authorizer.RequireAuthenticated();
            // The claim value is the default Guid string form, which is lowercase and hyphenated.
            _authorizer.RequireClaim("clientId", storeId.ToString());
        }

        /// <summary>
        /// Both comparisons are strict. A campaign starting exactly now is not yet active, and one
        /// whose EndsOn equals now is still active. DateTime.Compare compares ticks and ignores
        /// Kind, so StartsOn and EndsOn are read as UTC here.
        /// </summary>
        private bool IsWithinTimeRange(Campaign campaign)
        {
            var campaignHasStarted =
                DateTime.Compare(campaign.StartsOn, _systemClock.UtcNow.UtcDateTime) < 0;

            var campaignHasEnded =
                DateTime.Compare(campaign.EndsOn, _systemClock.UtcNow.UtcDateTime) < 0;

            return campaignHasStarted && !campaignHasEnded;
        }
    }
}
