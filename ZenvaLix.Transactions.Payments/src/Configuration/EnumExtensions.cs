/*
 * Parses configuration strings into the ReturnMethod, AdyenPaymentFlowSelection and PaymentAction
 * enums. On failure each throws ConfigurationErrorsException with a message naming the bad value,
 * the field to fix and the accepted names. Each method tries Enum.TryParse first and builds the
 * message only when parsing fails.
 */
namespace ZenvaLix.Transactions.Payments.Configuration
{
    using System;
    using System.Configuration;
    using ZenvaLix.Extensions;
    using ZenvaLix.Transactions.Payments.Adyen;

    public static class EnumExtensions
    {
        public static ReturnMethod ParseReturnMethodThrowExceptionOnFailure(this string val)
        {
            // The parse is case-sensitive, so "getmethod" fails. Numeric strings also parse, e.g.
            // "1" gives GetMethod, and a null value returns false and reaches the throw.
            if (Enum.TryParse(val, false, out ReturnMethod returnMethod))
            {
                return  returnMethod;
            }
            throw new ConfigurationErrorsException("Could not parse {0} value '{1}' from payment method. Please check that your payment method has one of the following values set in the field '{2}': '{3}', '{4}' or '{5}'.".FormatWith("ReturnMethod", val, "ReturnValue", ReturnMethod.GetMethod.ToString(), ReturnMethod.GetOnlyMethod.ToString(), ReturnMethod.PostMethod.ToString()));
        }

        public static AdyenPaymentFlowSelection ParseFlowSelectionThrowExceptionOnFailure(this string val)
        {
            // This overload is case-sensitive too, the same as passing false for ignoreCase.
            if (Enum.TryParse(val,out AdyenPaymentFlowSelection result))
            {
                return result;
            }
            throw new ConfigurationErrorsException("Could not parse {0} value '{1}' from payment method. Please check that your payment has one of the following values set in the field '{2}': {3}, {4} or {5}.".FormatWith("FlowSelection", val, "FlowSelection", AdyenPaymentFlowSelection.OnePage.ToString(), AdyenPaymentFlowSelection.MultiplePage.ToString(), AdyenPaymentFlowSelection.DirectoryLookup.ToString()));
            }

        public static PaymentAction ParsePaymentActionThrowExceptionOnFailure(this string val)
        {
            // The same rules apply: only exact-case names or numeric strings parse, e.g. "0" gives
            // Sale.
            if (Enum.TryParse(val, out PaymentAction result))
            {
                return result;
            }
            throw new ConfigurationErrorsException("Could not parse {0} value '{1}' from payment method. Please check that your payment has one of the following values set in the field '{2}': {3}, {4} or {5}.".FormatWith("PaymentAction", val, "PaymentAction", PaymentAction.Authorization.ToString(), PaymentAction.Order.ToString(), PaymentAction.Sale.ToString()));
        }
    }
}
