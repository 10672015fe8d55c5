using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Pipelines;
using ZenvaLix.Web;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// An implementation of the <see cref="AbstractPaymentMethodService"/> and <see cref="IPaymentWindow"/> and <see cref="IHttpPaymentExtractor"/>
    /// which is the foundation for all out-of-the-box external payment integrations. </summary>
    public abstract class ExternalPaymentMethodService : AbstractPaymentMethodService, IPaymentWindow, IHttpPaymentExtractor    {
        /// <summary>
        /// Renders the page.
        /// </summary>
        /// <param name="paymentRequest">The payment request.</param>
        public abstract string RenderPage(PaymentRequest paymentRequest);

        /// <summary>
        /// Processes the callback.
        /// </summary>
        /// <param name="payment">The payment.</param>
        public abstract void ProcessCallback(Payment payment);

        /// <summary>
        /// Cancels the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="status">The status.</param>
        /// <returns>True if succeeded</returns>
        protected abstract bool CancelPaymentInternal(Payment payment, out string status);

        /// <summary>
        /// Acquires the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="status">The status.</param>
        /// <returns>True if succeeded</returns>
        protected abstract bool AcquirePaymentInternal(Payment payment, out string status);

        /// <summary>
        /// Refunds the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="status">The status.</param>
        /// <returns>True if succeeded</returns>
        protected abstract bool RefundPaymentInternal(Payment payment, out string status);



        [Mandatory]
        public IRequestPaymentUrl RequestPaymentUrl { get; set; }

        /// <summary>
        /// Creates the specified request.
        /// </summary>
        public override Payment CreatePayment(PaymentRequest request)
        {
            var payment = base.CreatePayment(request);

            payment.ReferenceId = GetReferenceId(request);
            payment.PaymentStatus = PaymentStatus.Get((int)PaymentStatusCode.ExternalPending);
            payment.TransactionId = null;
            payment["paymentGuid"] = Guid.NewGuid().ToString();

            // add payment to purchase order
            request.PurchaseOrder.AddPayment(payment);

            // save it
            payment.Save();

            return payment;
        }


        protected virtual string GetReferenceId(PaymentRequest paymentRequest)
        {
            string referenceId;
            if (!string.IsNullOrEmpty(paymentRequest.PurchaseOrder.OrderNumber))
            {
                referenceId = paymentRequest.PurchaseOrder.OrderNumber;
            }
            else
            {
                referenceId = ObjectFactory.Instance.Resolve<INumberSeriesService>().GetNumber("Default Payment Reference");
            }

            return referenceId;
        }

        /// <summary>
        /// Sets the payment status.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        public void SetPaymentStatus(Payment payment, PaymentStatusCode status, string message)
        {
            payment.PaymentStatus = PaymentStatus.Get((int)status);
            new OrderService().AddAuditTrail(payment.PurchaseOrder, message);
            payment.Save();
        }

        /// <summary>
        /// Starts the request for a Payment using this external payment integration
        /// </summary>
        /// <param name="paymentRequest">The payment request.</param>
        public override Payment RequestPayment(PaymentRequest paymentRequest)
        {
            if (paymentRequest.Payment == null)
            {
                paymentRequest.Payment = CreatePayment(paymentRequest);
            }

            Payment payment = paymentRequest.Payment;

            string url = RequestPaymentUrl.GetRequestPaymentUrl(payment, null);
            HttpContext.Current.Response.Redirect(url, true);

            return payment;
        }


        /// <summary>
        /// Get a parameter, throws an exception if it does not exist.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <param name="list">The list.</param>
        [Obsolete("Use GetParameter(string, string) instead.")]
        protected string GetParameter(string parameterName, string exceptionMessage, params string[] list)
        {
            string parameter = HttpContext.Current.Request[parameterName];
            if (string.IsNullOrEmpty(parameter))
            {
                throw new ArgumentException(string.Format(exceptionMessage, parameterName));
            }

            return parameter;
        }

        /// <summary>
        /// Get a parameter, throws an exception if it does not exist.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        protected string GetParameter(string parameterName, string exceptionMessage)
        {
            string parameter = HttpContext.Current.Request[parameterName];

            if (string.IsNullOrEmpty(parameter))
            {
                throw new ArgumentException(string.Format(exceptionMessage, parameterName));
            }

            return parameter;
        }


        /// <summary>
        /// Gets the next payment status.
        /// </summary>
        /// <param name="statusCode">if set to <c>true</c> [status code].</param>
        /// <param name="paymentStatus">The payment status.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        protected virtual PaymentStatusCode GetNextStatus(bool statusCode, PaymentStatusCode paymentStatus)
        {
            if (!statusCode)
                return paymentStatus;

            switch (paymentStatus)
            {
                case PaymentStatusCode.Authorized:
                    return PaymentStatusCode.Cancelled;
                
                case PaymentStatusCode.Acquired:
                    return PaymentStatusCode.Refunded;
                default:
                    throw new ArgumentOutOfRangeException("paymentStatus");
            }
        }


        /// <summary>
        /// Cancels the payment.
        /// </summary>
        /// <param name="paymentToCancel">The payment to cancel.</param>
        public override Payment CancelPayment(Payment paymentToCancel)
        {
            var status = (PaymentStatusCode)paymentToCancel.PaymentStatus.PaymentStatusId;
            bool statusCode;
            string message;
            switch (status)
            {
                case PaymentStatusCode.Authorized:
                    statusCode = CancelPaymentInternal(paymentToCancel, out message);
                    break;
                case PaymentStatusCode.Acquired:
                    statusCode = RefundPaymentInternal(paymentToCancel, out message);
                    break;
                case PaymentStatusCode.Cancelled:
                case PaymentStatusCode.Refunded:
                case PaymentStatusCode.Declined:
                case PaymentStatusCode.AcquireFailed:
                    return paymentToCancel;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            var nextStatus = GetNextStatus(statusCode, status);

            SetPaymentStatus(paymentToCancel, nextStatus, message);
            return paymentToCancel;
        }

        /// <summary>
        /// Acquires the payment.
        /// </summary>
        /// <param name="paymentToAcquire">The payment to acquire.</param>

        public override Payment AcquirePayment(Payment paymentToAcquire)
        {
            string message;
            if(AcquirePaymentInternal(paymentToAcquire, out message))
            {
                SetPaymentStatus(paymentToAcquire, PaymentStatusCode.Acquired, message);
            }
            else
            {
                var status = (PaymentStatusCode)paymentToAcquire.PaymentStatus.PaymentStatusId;
                SetPaymentStatus(paymentToAcquire, status, message);
            }
          
            paymentToAcquire.Save();
            return paymentToAcquire;
        }

        /// <summary>
        /// Processes the payment request.
        /// Use this method to create a payment and post process it all in one go.
        /// 
        /// Make sure to configure the post purchase pipeline on the PaymentMethod level in Zenvalix Administration Interface.
        /// </summary>
        /// <param name="request">The payment request.</param>
        public override Payment ProcessPaymentRequest(PaymentRequest request)
        {
            // save payment
            var payment = request.Payment;
            var purchaseOrder = request.PurchaseOrder;
            
            payment.Save();

            if (ExecutePostProcessingPipeline(payment) == PipelineExecutionResult.Error)
            {
                throw new PipelineException("Error while executing post processing pipeline. PurchaseOrder {0}. Paymentid {1}."
                        .FormatWith(purchaseOrder.OrderNumber, payment.PaymentId));
            }

            return payment;
        }

        public virtual Payment Extract(HttpRequest httpRequest)
        {
            var extractor = new UrlPaymentExtractor();
            return extractor.Extract(httpRequest);
        }
    }
}
