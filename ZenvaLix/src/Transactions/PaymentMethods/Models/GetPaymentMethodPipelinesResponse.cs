namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Names of the order pipelines a payment method can run.
    /// </summary>
    public class GetPaymentMethodPipelinesResponse
    {
        public IList<string> Pipelines { get; set; }
    }
}
