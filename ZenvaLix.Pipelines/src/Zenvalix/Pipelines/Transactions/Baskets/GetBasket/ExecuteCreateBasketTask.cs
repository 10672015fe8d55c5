/*
 * Creates a new basket during a get-basket run when no purchase order was found and the request
 * allows creation. It runs the create-basket pipeline with a request built from the get request's
 * price group currency and catalog group. The resulting order is then handed back and marked as
 * new.
 */
using ZenvaLix.Pipelines.CreateBasket;
using ZenvaLix.Pipelines.GetBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.GetBasket
{
    public class ExecuteCreateBasketTask : IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        private readonly IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> _createBasketPipeline;

        public ExecuteCreateBasketTask(IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> createBasketPipeline)
        {
            _createBasketPipeline = createBasketPipeline;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetBasketRequest, GetBasketResponse> subject)
        {
            // An order already on the response, set by an earlier task, skips creation, as does
            // Create being false.
            if (subject.Response.PurchaseOrder != null || subject.Request.Create == false)
                return PipelineExecutionResult.Continue;

            CreateBasketArgs createBasketArgs = new CreateBasketArgs(
                new CreateBasketRequest
                {
                    Currency = subject.Request.PriceGroup.Currency,
                    ProductCatalogGroup = subject.Request.ProductCatalogGroup
                },
                new CreateBasketResponse()
            );
            createBasketArgs.Request.TransferProperties(subject.Request);

            // The create pipeline's result is not checked; only its response's PurchaseOrder is
            // used.
            _createBasketPipeline.Execute(createBasketArgs);

            subject.Response.PurchaseOrder = createBasketArgs.Response.PurchaseOrder;
            subject.Response.PurchaseOrderIsNew = true;
            
            return PipelineExecutionResult.Continue;
        }
    }
}
