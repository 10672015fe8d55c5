/*
 * Creates a basket through the nested create-basket pipeline when the get-basket run found none
 * and the request allows creation. The currency comes from the request's price group and the
 * catalog group is passed through. The new purchase order is copied back to the response and
 * flagged with PurchaseOrderIsNew.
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
            // When a basket is already on the response, or Create is false, the task returns
            // without doing anything. For that reason, any task that loads an existing basket must
            // run before this one.
            if(subject.Response.PurchaseOrder != null || !subject.Request.Create)
            {
                return new PipelineExecutionResult();
            }

            var createBasketArgs = new CreateBasketArgs(new CreateBasketRequest()
            {
                Currency = subject.Request.PriceGroup.Currency,
                ProductCatalogGroup = subject.Request.ProductCatalogGroup
                
            },new CreateBasketResponse());

            createBasketArgs.Request.TransferProperties(subject.Request);

            _createBasketPipeline.Execute(createBasketArgs);

            subject.Response.PurchaseOrder = createBasketArgs.Response.PurchaseOrder;
            subject.Response.PurchaseOrderIsNew = true;

            return new PipelineExecutionResult();
        }
    }
}
