/*
 * Internal string constants naming field keys, visible only inside this assembly.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
    internal static class AdyenFields
    {
        public const string PaymentAmount = "paymentAmount";
        public const string CurrenctCode = "currencyCode";
        /// <summary>
        /// Callers receive the value text, not the constant name.
        /// </summary>
        public const string ShipBeforeData = "shipBeforeDate";
        public const string MerchantReference = "merchantReference";
    }
}
