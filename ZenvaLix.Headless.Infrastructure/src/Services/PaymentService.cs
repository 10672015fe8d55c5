/*
 * Validates a payment request against its store before handing it to the payment-creation
 * pipeline. Create asks the payment method, basket and price group services whether each
 * referenced item exists for the store. It throws a specific exception for the first one that is
 * missing, checking in the order basket, payment method, price group. A basket without a billing
 * address is rejected next. Only a request that passes every check reaches the pipeline, and the
 * pipeline's output is returned unchanged.
 */
using System.Threading;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class PaymentService : IPaymentService
    {

        private readonly IBasketService _basketService;
        private readonly IPaymentMethodService _paymentMethodService;
        private readonly ICreatePaymentPipeline _paymentPipeline;
        private readonly IPriceGroupService _priceGroupService;

        public PaymentService(ICreatePaymentPipeline paymentPipeline,
            IPaymentMethodService paymentMethodService,
            IBasketService basketService,
            IPriceGroupService priceGroupService)
        {
            _paymentPipeline = paymentPipeline;
            _paymentMethodService = paymentMethodService;
            _basketService = basketService;
            _priceGroupService = priceGroupService;
        }

        public CreatePaymentOutput Create(CreatePaymentInput input, CancellationToken cancellationToken)
        {
            // All three lookups run before any result is checked, so each lookup is made even when
            // an earlier item turns out to be missing.
            var paymentMethodExist = _paymentMethodService.Exists(input.PaymentMethodId, input.StoreId, input.LegacyStoreId, cancellationToken);
            var basketExist = _basketService.Exists(input.BasketId, input.StoreId, input.LegacyStoreId, cancellationToken);
            // Unlike the other two lookups, the price group lookup takes no legacy store id.
            var priceGroupExist = _priceGroupService.Exists(input.PriceGroupId, input.StoreId, cancellationToken);

            if (!basketExist)
                throw new BasketNotBelongToStoreException("Basket does not belong to this store.");
            if (!paymentMethodExist)
                throw new PaymentMethodNotBelongToStoreException("Payment method does not belong to this store.");
            if (!priceGroupExist) throw new PriceGroupNotFoundException("PriceGroup does not exist.");

            // This check runs only once the basket is known to exist for the store.
            if (!_basketService.HasBillingAddress(input.BasketId, input.StoreId, input.LegacyStoreId, cancellationToken))
                throw new MissingBillingAddressOnOrderException("Billing address is missing from the Order.");
            
            return _paymentPipeline.Execute(input, cancellationToken);
        }
    }
}
