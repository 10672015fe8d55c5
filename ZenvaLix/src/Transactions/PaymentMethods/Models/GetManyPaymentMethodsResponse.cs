namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A page of payment methods; TotalCount counts every match.
    /// </summary>
    public class GetManyPaymentMethodsResponse
    {
        public GetManyPaymentMethodsResponse(IReadOnlyCollection<PaymentMethodResponse> paymentMethods, int totalCount)
        {
            PaymentMethods = paymentMethods;
            TotalCount = totalCount;
        }

        public IReadOnlyCollection<PaymentMethodResponse> PaymentMethods { get; }

        public int TotalCount { get; }
    }
}
