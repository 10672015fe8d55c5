/*
 * Four ways to choose a payment flow; an unset value means OnePage.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
  public enum AdyenPaymentFlowSelection
  {
    OnePage,
    MultiplePage,
    DirectoryLookup,
    SkipSelect
  }
}
