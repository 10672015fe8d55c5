using System;
using Zenvalix.Pipelines.Resources;
using Zenvalix.Pipelines.UpdateLineItem;

namespace Zenvalix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    /// <summary>
    /// Fails the update when the request carries no order line.
    /// </summary>
    public class ValidateOrderLineExistTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.OrderLine == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.LineItemDoesNotExist, subject.Request.OrderLine.OrderLineId));
            }

            return PipelineExecutionResult.Continue;
        }
    }
}
