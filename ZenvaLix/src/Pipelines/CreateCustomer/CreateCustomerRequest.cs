/*
 * Request carrying the customer to create, supplied through the constructor and replaceable
 * through the public setter.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateCustomer
{
    public class CreateCustomerRequest : PipelineRequest
    {
        public CreateCustomerRequest(Customer customer)
        {
            Customer = customer;
        }

        public Customer Customer { get; set; }
    }
}
