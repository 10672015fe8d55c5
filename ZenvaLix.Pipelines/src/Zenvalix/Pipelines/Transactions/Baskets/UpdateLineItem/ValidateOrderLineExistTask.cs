/*
 * Stops the line item update by throwing an ArgumentException when the request has no order line,
 * using a message from the resource strings.
 */
using System;
using ZenvaLix.Pipelines.Resources;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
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

            // Past this check, the order line is present for the quantity, removal and save steps
            // that read it.
            return PipelineExecutionResult.Continue;
        }
    }
}
