using System;
using System.Globalization;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Transactions.Payments
{
    public abstract class AbstractPaymentMethodService : IPaymentMethodService, IPaymentFactory
    {
        public virtual string Name { get; set; }

        /// <summary>
        /// Implement support for this method in your payment integration.
        /// If you only have a need for the ability to take payments you can think
        /// about basing your integration on the <see cref="GenericPaymentMethodService"/>.
        /// </summary>
        /// <param name="request">The request.</param>
        public abstract Payment RequestPayment(PaymentRequest request);

        /// <summary>
        /// Implement support for this method in your payment integration.
        /// If you only have a need for the ability to take payments you can think
        /// about basing your integration on the <see cref="GenericPaymentMethodService"/>.
        /// </summary>
        /// <param name="paymentToAcquire">The payment to acquire.</param>
        public abstract Payment AcquirePayment(Payment paymentToAcquire);

        /// <summary>
        /// Implement support for this method in your payment integration.
        /// If you only have a need for the ability to take payments you can think
        /// about basing your integration on the <see cref="GenericPaymentMethodService"/>.
        /// </summary>
        /// <param name="paymentToCancel">The payment to cancel.</param>
        public abstract Payment CancelPayment(Payment paymentToCancel);

        /// <summary>
        /// Use this method to create a payment and run it through the configured post processing
        /// pipeline.
        /// 
        /// Configure the post processing pipeline on the payment method in the Zenvalix Administration Interface.
        /// </summary>
        /// <param name="request">The request.</param>
        public virtual Payment ProcessPaymentRequest(PaymentRequest request)
        {
            Payment payment = CreatePayment(request);
            var purchaseOrder = request.PurchaseOrder;

            if (ExecutePostProcessingPipeline(payment) == PipelineExecutionResult.Error)
            {
                throw new PipelineException("Error while executing post processing pipeline. PurchaseOrder {0}. Paymentid {1}."
                        .FormatWith(purchaseOrder.OrderNumber, payment.PaymentId));
            }

            return payment;
        }

        /// <summary>
        /// Creates and stores the payment
        /// </summary>
        /// <param name="request">The request.</param>
        public virtual Payment CreatePayment(PaymentRequest request)
        {
            var purchaseOrder = request.PurchaseOrder;

            var payment = new Payment
                           {
                               TransactionId = Guid.NewGuid().ToString(),
                               PurchaseOrder = purchaseOrder,
                               PaymentMethodName = request.PaymentMethod.Name,
                               Created = System.DateTime.Now,
                               PaymentMethod = request.PaymentMethod,
                               Fee = request.PaymentMethod.GetFeeForCurrency(purchaseOrder.BillingCurrency).Fee,
                               FeePercentage = request.PaymentMethod.FeePercent,
                               PaymentStatus =
                                   PaymentStatus.Get((int) PaymentStatusCode.New),
                               GrossAmount = request.Amount.Value
                           };

            payment["paymentGuid"] = Guid.NewGuid().ToString();

            request.Payment = payment;

            purchaseOrder.AddPayment(payment);

            return payment;
        }

        /// <summary>
        /// Calculates the fee for a specific payment induced by a PaymentRequest.
        /// </summary>
        /// <param name="request">The request.</param>
        public virtual Money CalculatePaymentFee(PaymentRequest request)
        {
            var purchaseOrder = request.PurchaseOrder;
            var payment = request.Payment;

            return new Money(Infrastructure.ObjectFactory.Instance.Resolve<IRoundingService>().Round(request.Amount.Value*(payment.FeePercentage/100) + payment.Fee), new System.Globalization.CultureInfo(Globalization.CultureCode),
                             purchaseOrder.BillingCurrency);
        }

        /// <summary>
        /// Executes the post processing pipeline for a Payment.
        /// Post processing pipelines are configured on the PaymentMethod level.
        /// </summary>
        /// <param name="payment">The payment.</param>
        public virtual PipelineExecutionResult ExecutePostProcessingPipeline(Payment payment)
        {
            var paymentMethod = payment.PaymentMethod;

            if (string.IsNullOrEmpty(paymentMethod.Pipeline))
            {
                return PipelineExecutionResult.Success;
            }
            var pipeline = PipelineFactory.Create<PurchaseOrder>(paymentMethod.Pipeline);

            return pipeline.Execute(payment.PurchaseOrder);
        }
    }
}
