using System;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// Generic implementation of IHttpHandler which based on configured
    /// implementations of IPaymentMethodService and IHttpPaymentExtractor 
    /// handle requests for callback urls.
    /// </summary>
    public abstract class GenericPaymentHandler : IHttpHandler
    {
        /// <summary>
        /// When implemented, this method is supposed to handle the actual request.
        /// </summary>
        /// <param name="context">The context.</param>
        public abstract void ProcessRequest(HttpContext context);

        /// <summary>
        /// Indicates whether the instance can be reused across multiple requests. 
        /// This property will always return <code>true</code> in this case.
        /// </summary>
        /// <returns>
        /// Always true.
        /// </returns>
        public bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Extracts the PaymentMethodId from the HttpRequest.
        /// </summary>
        /// <param name="request">The request.</param>
        private int ExtractPaymentMethodId(HttpRequest request)
        {
            string subdirectory = GetFirstSubdirectoryFromReqeust(request);
            int paymentMethodId;
            if (!int.TryParse(subdirectory, out paymentMethodId))
            {
                throw new ArgumentException(
                    string.Format(
                        "PaymentMethodId could not be extracted from: {0}. Tried to parse string {1} as an integer.", 
                        request.Url.AbsolutePath,
                        subdirectory));
            }

            return paymentMethodId;
        }

        /// <summary>
        /// Extracts the PaymentMethodName from the HttpRequest.
        /// </summary>
        /// <param name="request">The request.</param>
        private string ExtractPaymentMethodName(HttpRequest request)
        {
            return GetFirstSubdirectoryFromReqeust(request);
        }

        /// <summary>
        /// Extract the first subdirectory from the request url.
        /// </summary>
        /// <param name="request">Request to extract the subdirectory from.</param>
        private string GetFirstSubdirectoryFromReqeust(HttpRequest request)
        {
            string[] subdirectories = request.Url.AbsolutePath.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);

            if (subdirectories.Length <= 1)
            {
                throw new ArgumentException("HttpRequest does not contain at least 1 subdirectory in the URL.",
                                            "request");
            }

            return subdirectories[0];
        }

        /// <summary>
        /// Extract the PaymentMethod from the HttpRequest. 
        /// 
        /// It will try to firstly extract the PaymentMethodName and find the PaymentMethod with that
        /// name, and if it cannot it will try to do the same but with the PaymentMethodId.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>A PaymentMethod</returns>
        public virtual PaymentMethod ExtractPaymentMethod(HttpRequest request)
        {
            string paymentMethodName = HttpContext.Current.Server.UrlDecode(ExtractPaymentMethodName(request));

            var paymentMethod = PaymentMethod.SingleOrDefault(x => x.Name == paymentMethodName);
            if (paymentMethod != null)
                return paymentMethod;

            int paymentMethodId = ExtractPaymentMethodId(request);

            paymentMethod = PaymentMethod.SingleOrDefault(x => x.PaymentMethodId == paymentMethodId);
            if (paymentMethod != null)
                return paymentMethod;

            throw new NullReferenceException(string.Format("Could not find the PaymentMethod with name or id: {0}",paymentMethodName));
        }

        /// <summary>
        /// Executes the correct operation on the configurated IPaymentMethodService and returns 
        /// the PaymentWindow and Payment
        /// </summary>
        /// <param name="context">The current HttpContext</param>
        /// <param name="paymentWindow">The implementation of the IPaymentWindowinterface as resolved from the PaymentMethod URL.</param>
        /// <param name="payment">The Payment as resolved from the PaymentMethod URL.</param>
        /// <exception cref="System.NullReferenceException">When an IPaymentMethodService could not be resolved or the IHttoPaymentExtractor response turns out NULL.</exception>
        /// <exception cref="System.InvalidOperationException">When the resolved IPaymentMethodService does not implement the IPaymentWindow interface.</exception>
        public virtual void Execute(HttpContext context, out IPaymentWindow paymentWindow, out Payment payment)
        {
            PaymentMethod paymentMethod = ExtractPaymentMethod(context.Request);

            IPaymentMethodService paymentMethodService = paymentMethod.GetPaymentMethodService();
            if (paymentMethodService == null)
            {
                throw new NullReferenceException(string.Format("{0}",typeof(IPaymentMethodService).Name));
            }

            IHttpPaymentExtractor paymentExtractor = (paymentMethodService as IHttpPaymentExtractor ?? new UrlPaymentExtractor());
            Payment paymentResolved = paymentExtractor.Extract(context.Request);
            if (paymentResolved == null)
            {
                throw new NullReferenceException(string.Format("{0} could not extract payment for {1}.", paymentExtractor.GetType().Name, paymentMethodService.GetType().Name));
            }

            IPaymentWindow externalPaymentMethodService = paymentMethodService as IPaymentWindow;
            if (externalPaymentMethodService == null)
            {
                throw new InvalidOperationException( string.Format("PaymentMethod does not implement {0}.", typeof(IPaymentWindow).Name) );
            }

            paymentWindow = externalPaymentMethodService;
            payment = paymentResolved;

            var requestPayment = context.Request.QueryString["RequestPayments"];
            if (!String.IsNullOrWhiteSpace(requestPayment) && requestPayment.ToLower() == "true")
            {
                paymentMethodService.RequestPayment(
                    new PaymentRequest(payment.PurchaseOrder, payment));
                var externalMethodService = paymentMethodService as IRequireRedirect;
                if (externalMethodService != null)
                {
                    HttpContext.Current.Response.Redirect(externalMethodService.GetRedirectUrl(payment), true);
                }
            }
        }
    }
}
