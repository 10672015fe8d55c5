/*
 * Returns an existing basket as produced by the basket-retrieval pipeline. It first confirms that
 * a basket with the id exists and throws a not-found exception if not. It then runs the pipeline
 * with creation turned off and returns the purchase order that the pipeline placed on its
 * response.
 */
using System;
using System.Linq;
using System.Threading;
using ZenvaLix.Api;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.NHibernate;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetBasket;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class GetBasketLegacyPipeline : IGetBasketPipeline
    {
        private readonly IPipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;

        public GetBasketLegacyPipeline(IRepository<PurchaseOrder> basketRepository,
            IPipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>> basketPipeline)
        {
            _basketRepository = basketRepository;
            _basketPipeline = basketPipeline;
        }

        public PurchaseOrder Execute(Guid basketId, CancellationToken cancellationToken)
        {
            // The existence check runs as its own query before the pipeline, so an unknown id is
            // reported as not-found rather than through a pipeline result.
            var basketExists = _basketRepository.Select(b => b.BasketId == basketId).Any();
            if (!basketExists) throw new BasketNotFoundException(nameof(basketId));

            // Create = false asks the pipeline to retrieve an existing basket rather than create
            // one.
            var basketPipelineRequest = new GetBasketRequest {Create = false, BasketId = basketId};
            var basketPipelineResponse = new GetBasketResponse();
            var basketPipelineArgs = new GetBasketPipelineArgs(basketPipelineRequest, basketPipelineResponse);

            var basketResult = _basketPipeline.Execute(basketPipelineArgs);
            // Only Error throws; the pipeline's other results reach the return below.
            if (basketResult == PipelineExecutionResult.Error)
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");

            // The value comes from whatever the pipeline stored on the response object created
            // above.
            return basketPipelineResponse.PurchaseOrder;
        }
    }
}
