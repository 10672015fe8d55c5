/*
 * Pipeline task that saves the request's customer through the customer repository and then places
 * that same customer object on the response.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.CreateCustomer;
using ZenvaLix.Pipelines.CreateMember;

namespace ZenvaLix.Pipelines.Transactions.Customers.CreateCustomer
{
    public class CreateCustomerTask : IPipelineTask<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>>
    {
        private readonly IRepository<Customer> _customerRepository;

        public CreateCustomerTask(IRepository<Customer> customerRepository)
        {
            _customerRepository = customerRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse> subject)
        {
            _customerRepository.Save(subject.Request.Customer);
            // This line runs only after Save returns, so if Save throws, the response customer
            // stays as it was.
            subject.Response.Customer = subject.Request.Customer;
            return PipelineExecutionResult.Success;
        }
    }
}
