/*
 * Pipeline whose subject pairs a create-customer request with its response. Its constructor hands
 * the tasks and logging service to the base Pipeline.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.CreateCustomer;
using ZenvaLix.Pipelines.CreateMember;

namespace ZenvaLix.Pipelines.Transactions.Customers.CreateCustomer
{
    public class CreateCustomerPipeline: Pipeline<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>>
    {
        public CreateCustomerPipeline(IPipelineTask<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>>[] tasks, ILoggingService loggingService) :
            base(tasks, loggingService)
        {
        }
    }
}
