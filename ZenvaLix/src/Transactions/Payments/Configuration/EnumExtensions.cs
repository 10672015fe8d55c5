/*
 * String extensions that parse payment-method configuration text into the ReturnMethod and
 * PaymentAction enums. When parsing fails, they raise ConfigurationErrorsException listing the
 * accepted values.
 */
using System;
using System.Configuration;
using ZenvaLix.Extensions;

namespace ZenvaLix.Transactions.Payments.Configuration
{
    public static class EnumExtensions
  {
    public static ReturnMethod ParseReturnMethodThrowExceptionOnFailure(this string val)
    {
      ReturnMethod result;
      // Parsing is case-sensitive, so "postmethod" is rejected. Enum.TryParse also accepts numeric
      // strings such as "1".
      if (Enum.TryParse(val, false, out result))
        return result;
      throw new ConfigurationErrorsException("Could not parse ReturnMethod value '{0}' from payment method. Please check that your payment method has one of the following values set in the field 'ReturnValue': '{1}', '{2}' or '{3}'.".FormatWith(val, ReturnMethod.GetMethod.ToString(), ReturnMethod.GetOnlyMethod.ToString(), ReturnMethod.PostMethod.ToString()));
    }

    public static PaymentAction ParsePaymentActionThrowExceptionOnFailure(this string val)
    {
      PaymentAction result;
      // This overload of Enum.TryParse is case-sensitive as well.
      if (Enum.TryParse(val, out result))
        return result;
      throw new ConfigurationErrorsException("Could not parse PaymentAction value '{0}' from payment method. Please check that your payment has one of the following values set in the field 'PaymentAction': {1}, {2} or {3}.".FormatWith(val, PaymentAction.Authorization.ToString(), PaymentAction.Order.ToString(), PaymentAction.Sale.ToString()));
    }
  }
}
