/*
 * Creates a payment for an existing basket and returns the payment's id together with a URL where
 * that payment can be made. Execute loads the basket, price group and payment method in one batch
 * of future queries and throws a specific not-found exception for whichever is missing. It then
 * builds the payment from the basket total, runs the basket pipeline on the same basket and saves
 * the payment only if that pipeline did not report an error. Finally it asks for the payment URL
 * and makes it absolute against the caller's domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;
using ZenvaLix.NHibernate;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Web;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class CreatePaymentLegacyPipeline : ICreatePaymentPipeline
    {
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IPaymentFactory _paymentFactory;
        private readonly IRepository<PaymentMethod> _paymentMethodRepository;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly IRequestPaymentUrl _requestPaymentUrl;

        public CreatePaymentLegacyPipeline(IRepository<PurchaseOrder> basketRepository,
            IRepository<PaymentMethod> paymentMethodRepository,
            IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline,
            IPaymentMethodService paymentMethodLegacyService,
            IRepository<PriceGroup> priceGroupRepository,
            IRequestPaymentUrl requestPaymentUrl
        )
        {
            _basketRepository = basketRepository;
            _paymentMethodRepository = paymentMethodRepository;
            _basketPipeline = basketPipeline;
            _priceGroupRepository = priceGroupRepository;
            _requestPaymentUrl = requestPaymentUrl;
            // The payment-method service is kept only through its IPaymentFactory view; no other
            // member of it is used here.
            _paymentFactory = paymentMethodLegacyService as IPaymentFactory;
        }

        public CreatePaymentOutput Execute(CreatePaymentInput input, CancellationToken token)
        {
            if (input == null) throw new ArgumentNullException(nameof(input));

            //Fetch results
            var basket = _basketRepository.Select().ToFutureValue(val =>
                val.SingleOrDefault(b => b.BasketId == input.BasketId));
            // These and the basket query above are NHibernate future queries. Nothing runs until
            // the first .Value is read below, and then all three go to the database as one batch;
            // SingleOrDefault still throws if more than one row matches an id.
            var priceGroup = _priceGroupRepository.Select().ToFutureValue(val => val.SingleOrDefault(pg => pg.Guid == input.PriceGroupId));
            var paymentMethod = _paymentMethodRepository.Select().ToFutureValue(val => val
                .SingleOrDefault(p => p.Guid == input.PaymentMethodId));

            //Handle results
            if (basket.Value == null) throw new BasketNotFoundException(nameof(basket));
            // The checks run in a fixed order, so when several ids are missing the basket
            // exception wins over price group, and price group over payment method.
            if (priceGroup.Value == null) throw new PriceGroupNotFoundException(nameof(priceGroup));
            if (paymentMethod.Value == null) throw new PaymentMethodNotFoundException(nameof(paymentMethod));

            // A null OrderTotal becomes an amount of 0. Culture comes from the caller, and the
            // currency code comes from the basket's billing currency.
            var paymentRequest = new PaymentRequest(basket.Value, paymentMethod.Value, new Money(basket.Value.OrderTotal.GetValueOrDefault(), input.CultureInfo, basket.Value.BillingCurrency.ISOCode));
            var payment = _paymentFactory.CreatePayment(paymentRequest);
            var basketPipelineRequest = new BasketRequest { PurchaseOrder = basket.Value, Culture = input.CultureInfo, PriceGroupGuid = input.PriceGroupId };
            var basketPipelineResponse = new BasketResponse();
            var basketPipelineArgs = new BasketPipelineArgs(basketPipelineRequest, basketPipelineResponse);

            // Only an Error result stops the call; any other result falls through to saving the
            // payment.
            var basketResult = _basketPipeline.Execute(basketPipelineArgs);
            if (basketResult == PipelineExecutionResult.Error) 
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");

            // The save comes after the pipeline check, so a thrown pipeline error leaves the
            // payment unsaved.
            payment.Save();

            // Cancellation is observed only here. By this point the payment is already saved and
            // stays saved if this throws.
            token.ThrowIfCancellationRequested();
            var paymentUrl = _requestPaymentUrl.GetRequestPaymentUrl(payment, new Dictionary<string, string>
            {
                { "requestpayments", "true" }
            });

            return new CreatePaymentOutput
            {
                PaymentId = payment.Guid,
                PaymentUrl = ToFullUrl(paymentUrl, input.Domain)
            };
        }

        private static string ToFullUrl(string paymentUrl, string domain)
        {
            // An absolute URL starting with "http" is returned unchanged; otherwise the domain is
            // prepended, e.g. domain "D" and "/pay" give "D/pay". A null URL yields just the
            // domain.
            return paymentUrl?.StartsWith("http") == true ? paymentUrl : domain + paymentUrl;
        }
    }
}
