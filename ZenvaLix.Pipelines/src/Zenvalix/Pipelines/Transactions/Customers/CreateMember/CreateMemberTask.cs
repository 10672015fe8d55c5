/*
 * Makes sure the create-member response holds a member. A member already on the response is kept.
 * Otherwise the member service makes one from the request's login name, password, email, member
 * type and member group.
 */
using System;
using ZenvaLix.Pipelines.CreateMember;
using ZenvaLix.Security;

namespace ZenvaLix.Pipelines.Transactions.Customers.CreateMember
{
    public class CreateMemberTask : IPipelineTask<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>>
    {
        private readonly IMemberService _memberService;
		
        public CreateMemberTask(IMemberService memberService)
        {
            _memberService = memberService;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateMemberRequest, CreateMemberResponse> subject)
        {
	        // A member already on the response skips creation, so running the task again does not
	        // make a second member.
	        if (subject.Response.Member != null)
	        {
				return PipelineExecutionResult.Success;
	        }
			
            subject.Response.Member = _memberService.MakeNew(
                subject.Request.LoginName, 
                subject.Request.Password, 
                subject.Request.Email, 
                subject.Request.MemberType, 
                subject.Request.MemberGroup);

	        // A null result from MakeNew ends the task with an exception that names the request's
	        // email.
	        if (subject.Response.Member == null)
            {
                throw new InvalidOperationException($"Failed to either get current member or create a new one for email: {subject.Request.Email}");
            }

            return PipelineExecutionResult.Success;
        }
    }
}
