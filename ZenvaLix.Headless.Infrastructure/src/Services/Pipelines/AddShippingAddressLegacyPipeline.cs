/*
 * Adds a shipping address to a basket through legacy pipelines, then creates a shipment for it and
 * reruns the basket pipeline. Execute first loads the shipping method, price group and purchase
 * order and throws a not-found exception for any that is missing. It then runs the address
 * pipeline, picks the new address out of the returned basket, and passes it to the shipment
 * pipeline. The address step must come first, because the shipment request is built from its
 * result.
 */
using AutoMapper;
using System;
using ZenvaLix.EntitiesV2;
using System.Linq;
using System.Threading;
using NHibernate.Linq;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class AddShippingAddressLegacyPipeline : IAddShippingAddressPipeline
    {
        private readonly IAddAddressPipeline _addAddressPipeline;
        private readonly IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>> _addShipmentAddressPipeline;
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IMapper _mapper;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly IRepository<ShippingMethod> _shippingMethodRepository;

        public AddShippingAddressLegacyPipeline(IRepository<ShippingMethod> shippingMethodRepository, IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>> addShipmentAddressPipeline, IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline, IAddAddressPipeline addAddressPipeline, IMapper mapper, IRepository<PriceGroup> priceGroupRepository, IRepository<PurchaseOrder> basketRepository)
        {
            _shippingMethodRepository = shippingMethodRepository;
            _addShipmentAddressPipeline = addShipmentAddressPipeline;
            _addAddressPipeline = addAddressPipeline;
            _mapper = mapper;
            _priceGroupRepository = priceGroupRepository;
            _basketPipeline = basketPipeline;
            _basketRepository = basketRepository;
        }

        public AddAddressOutput Execute(Guid shippingMethodId, Guid priceGroupId, AddAddressInput input, CancellationToken token)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // The three lookups are registered as NHibernate futures, so they can be sent together
            // when the first Value below is read rather than as three separate round trips.
            var shippingMethodByIdFuture = _shippingMethodRepository.Select().ToFutureValue(f => f.SingleOrDefault(s => s.Guid == shippingMethodId));
            var priceGroupIdFuture = _priceGroupRepository.Select().ToFutureValue(f => f.SingleOrDefault(s => s.Guid == priceGroupId));
            var purchaseOrderIdFuture = _basketRepository.Select().ToFutureValue(f => f.SingleOrDefault(b => b.BasketId == input.BasketId));

            var shippingMethod = shippingMethodByIdFuture.Value;
            var priceGroup = priceGroupIdFuture.Value;
            var purchaseOrder = purchaseOrderIdFuture.Value;

            // All three values are read before any check, so a missing shipping method is reported
            // ahead of a missing price group or basket.
            if (shippingMethod == null)
            {
                throw new ShippingMethodNotFoundException(nameof(shippingMethodId));
            }

            if (priceGroup == null)
            {
                throw new PriceGroupNotFoundException(nameof(priceGroupId));
            }

            if (purchaseOrder == null)
            {
                throw new BasketNotFoundException("BasketId");
            }

            var addPipelineAddressInput = _mapper.Map<AddPipelineAddressInput>(input);
            // This name is the key the lookup after the address pipeline searches for, so the two
            // literals must stay equal or no shipping address is found.
            addPipelineAddressInput.AddressName = "Shipment";

            var basketResult = _addAddressPipeline.Execute(addPipelineAddressInput, token);

            // LastOrDefault takes the most recently added match: if the basket already held two
            // "Shipment" addresses, the later one is used. A null basketResult leaves
            // shippingAddress null.
            var shippingAddress = basketResult?.Basket.OrderAddresses.LastOrDefault(a => a.AddressName == "Shipment");
            var shipRequest = new CreateShipmentRequest
            {
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = basketResult?.Basket,
                ShippingMethod = shippingMethod,
                ShippingAddress = shippingAddress,
                OverwriteExisting = true
            };
            var shipResult = new CreateShipmentResult();

            // An Error result stops the method here, so the basket pipeline does not run. Whatever
            // the address pipeline already did is not reverted in this method.
            if (_addShipmentAddressPipeline.Execute(new CreateShipmentPipelineArgs(shipRequest, shipResult)) ==
                PipelineExecutionResult.Error)
                throw new UnexpectedPipelineException("CreateShipmentPipelineArgs");

            // This request uses the purchase order loaded at the start and the Guid of the price
            // group entity, not the basket returned by the address pipeline.
            var basketRequest = new BasketRequest
            {
                Culture = input.CultureInfo,
                PriceGroupGuid = priceGroup.Guid,
                PurchaseOrder = purchaseOrder
            };
            var basketResults = new BasketResponse();
            if (_basketPipeline.Execute(new BasketPipelineArgs(basketRequest, basketResults)) == PipelineExecutionResult.Error)
                throw new UnexpectedPipelineException("BasketPipelineArgs");
        
            // Success is true whenever execution reaches this point, because every failure above
            // throws instead of returning.
            return new AddAddressOutput
            {
                Success = true,
                Basket = basketResult?.Basket
            };
        }
    }
}
