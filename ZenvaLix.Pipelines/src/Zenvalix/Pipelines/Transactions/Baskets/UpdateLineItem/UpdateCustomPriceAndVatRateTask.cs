/*
 * Applies optional overrides from an update-line-item request to the order line the request
 * carries. A price must not be negative; once it is valid it replaces the line price and flags the
 * line as having a custom price. A VAT rate must not be negative either; once it is valid it
 * replaces the line's VAT rate. A null field leaves that part of the line untouched, and zero is
 * accepted for both.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Pipelines.Resources;
using System;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class UpdateCustomPriceAndVatRateTask :
        Pipelines.IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        /// <summary>
        /// Executes the specified subject.
        /// </summary>
        /// <param name="subject">The subject.</param>
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.Price != null)
            {
                if (subject.Request.Price < 0)
                {
                    throw new ArgumentException(ErrorMessages.PriceIsNotValid);
                }

                subject.Request.OrderLine.Price = subject.Request.Price.Value;
                // The indexer check updates an existing custom-price property in place and adds
                // one only when it is absent, so the line never holds the key twice; the stored
                // value is the string "True".
                if (subject.Request.OrderLine[ZenvaLix.Constants.Transactions.HasCustomPrice] != null)
                {
                    subject.Request.OrderLine[ZenvaLix.Constants.Transactions.HasCustomPrice] = true.ToString();
                }
                else
                {
                    subject.Request.OrderLine.AddOrderProperty(new OrderProperty()
                    {
                        Key = ZenvaLix.Constants.Transactions.HasCustomPrice,
                        Value = true.ToString()
                    });
                }
            }
            if (subject.Request.VatRate != null)
            {
                // The price is already written by the time this check runs, so a request with a
                // valid price and a negative VAT rate throws after changing the line's price.
                if (subject.Request.VatRate < 0)
                {
                    throw new ArgumentException(ErrorMessages.VATRateIsNotValid);
                }
                subject.Request.OrderLine.VATRate = subject.Request.VatRate.Value;
            }
            return PipelineExecutionResult.Success;
        }
    }
}
