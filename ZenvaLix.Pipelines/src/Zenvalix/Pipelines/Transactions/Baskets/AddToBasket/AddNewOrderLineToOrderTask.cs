/*
 * Attaches the order line prepared earlier in the add-to-basket response to the request's purchase
 * order. It points the line back at the order and adds it to the order's lines, unless the order
 * already holds it.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class AddNewOrderLineToOrderTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // Guards against a response with no order line. The message names the requested
            // product's SKU.
            Guard.Against.NullArgument(subject.Response.OrderLine, "Couldn't find an order line with product '{0}' nor was one was created, make sure that a the response contains an order line.".FormatWith(subject.Request.Product.GetSku()));

            // Will not add order lines that are already added to the order
            if (subject.Request.PurchaseOrder.OrderLines.Contains(subject.Response.OrderLine))
            {
                return PipelineExecutionResult.Success;
            }

            subject.Response.OrderLine.PurchaseOrder = subject.Request.PurchaseOrder;
            subject.Request.PurchaseOrder.OrderLines.Add(subject.Response.OrderLine);
            return PipelineExecutionResult.Success;
        }
    }
}
