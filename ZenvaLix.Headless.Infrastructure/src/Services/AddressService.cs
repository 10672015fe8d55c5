/*
 * Attaches billing and shipping addresses to a basket after checking that every referenced entity
 * exists. Each method runs all existence checks first, then throws the first applicable not-found
 * exception in a fixed order, hands the work to an injected pipeline and finally saves the basket
 * the pipeline returns. Billing input is mapped into pipeline input and the new address is linked
 * to the basket here, while the shipping pipeline receives the raw input together with the
 * shipping method and price group ids.
 */
using System;
using System.Threading;
using AutoMapper;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class AddressService : IAddressService
    {
        private readonly IAddAddressPipeline _addAddressPipeline;
        private readonly IAddShippingAddressPipeline _addShippingAddressPipeline;
        private readonly IBasketService _basketService;
        private readonly ICountryService _countryService;
        private readonly IMapper _mapper;
        private readonly IPriceGroupService _priceGroupService;
        private readonly IShippingMethodService _shippingMethodService;

        public AddressService(IAddAddressPipeline addAddressPipeline,
            IAddShippingAddressPipeline addShippingAddressPipeline,
            IBasketService basketService, ICountryService countryService,
            IShippingMethodService shippingMethodService, IMapper mapper,
            IPriceGroupService priceGroupService)
        {
            // No null checks are made on the dependencies, so a missing one surfaces only when a
            // method first uses it.
            _addAddressPipeline = addAddressPipeline;
            _basketService = basketService;
            _countryService = countryService;
            _shippingMethodService = shippingMethodService;
            _mapper = mapper;
            _priceGroupService = priceGroupService;
            _addShippingAddressPipeline = addShippingAddressPipeline;
        }

        public AddAddressOutput CreateBillingAddress(AddAddressInput input, CancellationToken cancellationToken)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // Both lookups run before either exception is thrown, so a missing basket still costs
            // the country query; if both are missing, the basket error is reported.
            var exists = _basketService.Exists(input.BasketId, input.StoreId, input.LegacyStoreId, cancellationToken);
            var exist = _countryService.Exists(input.CountryId, cancellationToken);
            if (!exists)
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            if (!exist)
            {
                throw new CountryNotFoundException("Country does not exist.");
            }

            var pipelineInput = _mapper.Map<AddPipelineAddressInput>(input);
            // The address name is always set to "Billing", overriding whatever the mapper
            // produced.
            pipelineInput.AddressName = "Billing";
            var pipeLineOut = _addAddressPipeline.Execute(
                pipelineInput,
                cancellationToken);
            // The pipeline's address is assigned as the basket's billing address before Save, so
            // the assignment is persisted together with the basket.
            pipeLineOut.Basket.BillingAddress = pipeLineOut.Address;
            pipeLineOut.Basket.Save();
            return pipeLineOut;
        }

        public AddAddressOutput CreateShippingAddress(Guid shippingMethodId, Guid priceGroupId, AddAddressInput input,
            CancellationToken cancellationToken)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var basketExist = _basketService.Exists(input.BasketId, input.StoreId, input.LegacyStoreId,
                cancellationToken);
            var countryExist = _countryService.Exists(input.CountryId, cancellationToken);
            var shippingMethodExist =
                _shippingMethodService.Exists(shippingMethodId, input.LegacyStoreId, cancellationToken);
            var priceGroupExist = _priceGroupService.Exists(priceGroupId, input.StoreId, cancellationToken);
            // Precedence is basket, country, shipping method, price group; for example, an unknown
            // country together with an unknown price group yields CountryNotFoundException.
            if (!basketExist)
            {
                throw new BasketNotFoundException("Basket does not exist.");
            }

            if (!countryExist)
            {
                throw new CountryNotFoundException("Country does not exist.");
            }

            if (!shippingMethodExist)
            {
                throw new ShippingMethodNotFoundException("Shipping method does not exist.");
            }

            if (!priceGroupExist)
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }

            var pipeLineOut = _addShippingAddressPipeline.Execute(
                shippingMethodId,
                priceGroupId,
                input,
                cancellationToken);
            // Unlike the billing path, no address is assigned to the basket here; only Save is
            // called on the basket the pipeline returned.
            pipeLineOut.Basket.Save();
            return pipeLineOut;
        }
    }
}
