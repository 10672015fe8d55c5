/*
 * Builds a new order line for the requested product and hands it to later steps through the
 * response. The order is set on the line, but the line is not added to the order's line
 * collection.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class CreateOrderLineTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // Create the orderline
            OrderLine orderLine = new OrderLine
                {
                    PurchaseOrder = subject.Request.PurchaseOrder,
                    Sku = subject.Request.Product.Sku,
                    VariantSku = subject.Request.Product.VariantSku,
                    Quantity = 0,
                    Discount = 0.0M,
                    CreatedOn = DateTime.Now,
                    VATRate = subject.Request.PriceGroup.VATRate
                };

            // Overwrites any line an earlier step already put on the response.
            subject.Response.OrderLine = orderLine;
            return PipelineExecutionResult.Success;
        }
    }
}
