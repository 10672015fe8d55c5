namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System;

    /// <summary>
    /// The payment method to read.
    /// </summary>
    public class GetPaymentMethodRequest
    {
        public Guid Guid { get; set; }
    }
}
