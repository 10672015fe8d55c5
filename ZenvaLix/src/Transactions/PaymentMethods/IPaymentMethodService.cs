/*
 * Declares the v2 API operations on payment method settings: paging, creating, reading and
 * deleting payment methods. It also lists the names of order pipelines and payment method services
 * a method can use.
 */
namespace ZenvaLix.Transactions.PaymentMethods
{
    using ZenvaLix.Transactions.PaymentMethods.Models;

    /// <summary>
    /// Payment method settings for the v2 API.
    /// </summary>
    public interface IPaymentMethodService
    {
        GetManyPaymentMethodsResponse GetMany(GetManyPaymentMethodsRequest request);

        CreatePaymentMethodResponse Create(CreatePaymentMethodRequest request);

        PaymentMethodResponse Get(GetPaymentMethodRequest getPaymentMethodRequest);

        void Delete(DeletePaymentMethodRequest deletePaymentMethodRequest);

        GetPaymentMethodPipelinesResponse GetPipelines();

        GetPaymentMethodServicesResponse GetPaymentMethodServices();
    }
}
