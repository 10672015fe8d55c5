/*
 * Result of the create-customer pipeline, holding the resulting customer entity.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateCustomer
{
    public class CreateCustomerResponse
    {
        public Customer Customer { get; set; }
    }
}
