namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Names of the registered payment method services.
    /// </summary>
    public class GetPaymentMethodServicesResponse
    {
        public IList<string> PaymentMethodServices { get; set; }
    }
}
