/*
 * Calls the client context's AssertHasBasket only when the request sets its AssertHasBasket flag.
 * When the flag is false, the task does nothing and the update goes on.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Xslt;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class AssertHasBasketTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IClientContext _clientContext;

        public AssertHasBasketTask(IClientContext clientContext)
        {
            _clientContext = clientContext;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.AssertHasBasket)
                _clientContext.AssertHasBasket();

            return new PipelineExecutionResult();
        }
    }
}
