/*
 * Guards the update-line-item run. When the request carries no order line, an exception leaves
 * Execute, so the tasks that use OrderLine need no null checks of their own.
 */
using System;
using ZenvaLix.Pipelines.Resources;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class ValidateOrderLineExistTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if(subject.Request.OrderLine == null)
            {
                throw new ArgumentException(String.Format(ErrorMessages.LineItemDoesNotExist, subject.Request.OrderLine.OrderLineId));
            }

            return new PipelineExecutionResult();
        }
    }
}
