/*
 * Pipeline whose subject pairs a create-member request with its response. Its constructor passes
 * the tasks and logging service to the base Pipeline.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.CreateMember;

namespace ZenvaLix.Pipelines.Transactions.Customers.CreateMember
{
    public class CreateMemberPipeline: Pipeline<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>>
    {
        public CreateMemberPipeline(IPipelineTask<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>>[] tasks, ILoggingService loggingService) :
            base(tasks, loggingService)
        {
        }
    }
}
