/*
 * Three modification kinds; Capture is zero, so an unset value means Capture.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
  public enum ModificationOperation
  {
    Capture,
    Refund,
    Cancel
  }
}
