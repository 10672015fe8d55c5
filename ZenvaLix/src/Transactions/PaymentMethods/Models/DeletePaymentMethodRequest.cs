namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System;

    /// <summary>
    /// The payment method to delete.
    /// </summary>
    public class DeletePaymentMethodRequest
    {
        public Guid Guid { get; set; }
    }
}
