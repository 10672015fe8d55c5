/*
 * Base class for payment-provider pages that are emitted as an XHTML string. Build writes the
 * fixed document shell, then calls BuildHead (which adds nothing unless overridden) and the
 * abstract BuildBody, in that order. Subclasses add form content through AddHiddenField and the
 * other helpers. When Debug is set, the body is wrapped in a table and each hidden field also gets
 * a visible name/value row, so the posted values can be inspected. The static URL helpers read
 * HttpContext.Current.Request, so they need a current web request.
 */
using System;
using System.Text;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments
{
    public abstract class AbstractPageBuilder
    {
        public bool Debug { get; set; }

        /// <summary>
        /// Builds up a HTML string to be submitted by <see cref="PaymentRequestForm"/>
        /// </summary>
        /// <param name="paymentRequest"></param>
        /// <returns></returns>
        public virtual string Build(PaymentRequest paymentRequest)
        {
            var result = new StringBuilder();

            result.Append(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            result.Append(@"<html xmlns=""http://www.w3.org/1999/xhtml"">");
            result.Append(@"<head>");
            BuildHead(result, paymentRequest);
            result.Append(@"</head>");
            result.Append(@"<body>");
            
            // The debug table wraps everything BuildBody appends, so the rows written by
            // AddHiddenField land inside it.
            if (Debug) result.Append(@"<table>");

            BuildBody(result, paymentRequest);

            if (Debug) result.Append(@"</table>");

            result.Append(@"</body>");
            result.Append(@"</html>");

            return result.ToString();
        }       

        /// <summary>
        /// Build html head of form to be submitted
        /// Each PaymentProvider should override this method
        /// </summary>
        /// <param name="page"></param>
        /// <param name="paymentRequest"></param>
        protected virtual void BuildHead(StringBuilder page, PaymentRequest paymentRequest)
        {
        }

        /// <summary>
        /// Build html body of form to be submitted
        /// Each payment provider implementation should override this method.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="paymentRequest"></param>
        protected abstract void BuildBody(StringBuilder page, PaymentRequest paymentRequest);

        /// <summary>
        /// Both name and value are HTML-encoded before they are placed in the attributes. In debug
        /// mode the hidden input is still emitted, appended inside the value cell. For example,
        /// name "amount" and value "100" give
        /// &lt;tr&gt;&lt;td&gt;amount&lt;/td&gt;&lt;td&gt;100&lt;input type="hidden" name="amount"
        /// value="100" /&gt;&lt;/td&gt;&lt;/tr&gt;.
        /// </summary>
        protected virtual void AddHiddenField(StringBuilder page, string name, string value)
        {
            var encodedName = System.Web.HttpUtility.HtmlEncode(name);
            var encodedValue = System.Web.HttpUtility.HtmlEncode(value);
            var htmlHidden = string.Format("<input type=\"hidden\" name=\"{0}\" value=\"{1}\" />", encodedName, encodedValue);
            if (Debug)
                htmlHidden = string.Format("<tr><td>{0}</td><td>{1}</td></tr>", encodedName, encodedValue + htmlHidden);

            page.Append(htmlHidden);
        }

        protected virtual void AddHiddenFieldIfValueNotNullOrEmpty(StringBuilder page, string name, string value)
        {
            // Null or empty values add no field at all, so the form posts no empty parameter.
            if (!string.IsNullOrEmpty(value))
                AddHiddenField(page, name, value);
        }

        private static string GetAutoCallbackFormat(string value)
        {
            // "(auto)" or an empty value yields a format using the current request's scheme, with
            // placeholders for host, port, payment method id and payment id. Any other value is
            // returned unchanged and used as the format as it stands.
            if (string.IsNullOrEmpty(value) || value == "(auto)")
                return System.Web.HttpContext.Current.Request.Url.Scheme + "://{0}:{1}/{2}/{3}/PaymentProcessor.axd";
            return value;
        }

        [Obsolete("Use \'ZenvaLix.Web.ICallbackUrl\' interface instead.")]
        public static string GetCallbackUrl(string value, Payment payment)
        {
            return string.Format(GetAutoCallbackFormat(value),
                                 System.Web.HttpContext.Current.Request.Url.Host,
                                 System.Web.HttpContext.Current.Request.Url.Port,
                                 payment.PaymentMethod.PaymentMethodId,
                                 payment.PaymentId);
        }

        [Obsolete("Use 'ZenvaLix.Web.IAbsoluteUrlService' interface instead.")]
        public static string GetAbsoluteUrl(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                return url;

            return string.Format("{0}://{1}{2}",
                System.Web.HttpContext.Current.Request.Url.Scheme,
                System.Web.HttpContext.Current.Request.Url.Host,
                url);
        }


        /// <summary>
        /// Helper method to add submit button, so it can be redefined by descendants
        /// </summary>
        /// <param name="page"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected virtual void AddSubmitButton(StringBuilder page, string name, string value)
        {
            page.Append(string.Format("<tr><td></td><td><input type=\"submit\" name=\"{0}\" value=\"{1}\" /></td></tr>", name, value));
        }
    }
}
