namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    /// <summary>
    /// A new payment method: its name, order pipeline and payment method service.
    /// </summary>
    public class CreatePaymentMethodRequest
    {
        public string PaymentMethodName { get; set; }

        public string Pipeline { get; set; }

        public string PaymentMethodServiceName { get; set; }
    }
}
