/*
 * Result of the create-member pipeline, holding the resulting member.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateMember
{
    public class CreateMemberResponse
    {
        public Member Member { get; set; }
    }
}
