/*
 * Five authorisation outcomes; an unset value is Authorised, member zero.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
  public enum AuthorizationResult
  {
    Authorised,
    Refused,
    Cancelled,
    Pending,
    Error
  }
}
