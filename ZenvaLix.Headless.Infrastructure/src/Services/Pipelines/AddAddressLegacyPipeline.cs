/*
 * Adds an address to a basket by loading the basket and the country, building a request for an
 * injected add-address pipeline, and returning the address that the pipeline placed in its result.
 * The basket and country are queried as NHibernate futures, so both lookups run together when the
 * first value is read. A missing basket or country throws a not-found exception before the
 * pipeline runs. Any pipeline outcome other than Error counts as success.
 */
using System;
using System.Linq;
using System.Threading;
using AutoMapper;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class AddAddressLegacyPipeline : IAddAddressPipeline
    {
        private readonly IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>> _addAddressPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IRepository<Country> _countryRepository;
        private readonly IMapper _mapper;

        public AddAddressLegacyPipeline(IRepository<PurchaseOrder> basketRepository,
            IRepository<Country> countryRepository,
            IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>> addAddressPipeline,
            IMapper mapper)
        {
            _basketRepository = basketRepository;
            _countryRepository = countryRepository;
            _addAddressPipeline = addAddressPipeline;
            _mapper = mapper;
        }

        public AddAddressOutput Execute(AddPipelineAddressInput input, CancellationToken token)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // ToFutureValue defers the query; reading basketFuture.Value below sends both futures
            // in one batch, so both must be declared before either value is read.
            var basketFuture = _basketRepository.Select()
                .ToFutureValue(f => f.SingleOrDefault(b => b.BasketId == input.BasketId));

            var countryFuture = _countryRepository.Select()
                .ToFutureValue(f => f.SingleOrDefault(c => c.Guid == input.CountryId));

            var basket = basketFuture.Value;
            var country = countryFuture.Value;

            if (basket == null)
            {
                throw new BasketNotFoundException(nameof(input.BasketId));
            }

            if (country == null)
            {
                throw new CountryNotFoundException(nameof(input.CountryId));
            }

            // Picks the last address in list order whose AddressName matches, so when several
            // share a name the latest one wins; null when none matches.
            var existingOrderAddress = basket.OrderAddresses.LastOrDefault(a => a.AddressName == input.AddressName);

            // The mapped request is then patched with the loaded basket entity and the country's
            // CountryId, since the input only identifies the country by its Guid.
            var addAddressRequest = _mapper.Map<AddAddressRequest>(input);
            addAddressRequest.PurchaseOrder = basket;
            addAddressRequest.ExistingOrderAddress = existingOrderAddress;
            addAddressRequest.CountryId = country.CountryId;

            // Starts empty and is filled by the pipeline; its OrderAddress is read after
            // execution.
            var addAddressResult = new AddAddressResult();

            var pipelineExecutionResult =
                _addAddressPipeline.Execute(new AddAddressPipelineArgs(addAddressRequest, addAddressResult));

            // Only Error is treated as failure; every other execution result falls through to a
            // successful output.
            if (pipelineExecutionResult == PipelineExecutionResult.Error)
            {
                throw new UnexpectedPipelineException(nameof(AddAddressPipelineArgs));
            }

            return new AddAddressOutput
            {
                Success = true,
                Basket = basket,
                Address = addAddressResult.OrderAddress
            };
        }
    }
}
