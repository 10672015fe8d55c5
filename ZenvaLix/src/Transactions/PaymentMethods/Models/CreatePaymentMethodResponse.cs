namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System;

    /// <summary>
    /// Name and Guid of the payment method created.
    /// </summary>
    public class CreatePaymentMethodResponse
    {
        public string Name { get; set; }

        public Guid Guid { get; set; }
    }
}
