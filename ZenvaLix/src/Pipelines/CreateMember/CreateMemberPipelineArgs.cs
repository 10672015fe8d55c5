/*
 * Holds the create-member request and response for pipeline tasks; the constructor assigns both,
 * and the private setters stop later reassignment.
 */
namespace ZenvaLix.Pipelines.CreateMember
{
    public class CreateMemberPipelineArgs : IPipelineArgs<CreateMemberRequest, CreateMemberResponse>
    {
        public CreateMemberPipelineArgs(CreateMemberRequest request, CreateMemberResponse response)
        {
            this.Request = request;
            this.Response = response;
        }

        public CreateMemberRequest Request { get; private set; }

        public CreateMemberResponse Response { get; private set; }
    }
}
