/*
 * Carries the login name, password, e-mail, member type and member group for a new member; nothing
 * here checks them.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateMember
{
    public class CreateMemberRequest : PipelineRequest
    {
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public MemberType MemberType { get; set; }
        public MemberGroup MemberGroup { get; set; }
    }
}
