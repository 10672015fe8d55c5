/*
 * Holds a member group's identifier and optional name; the parameterless constructor leaves both
 * null, and the one-argument constructor sets only the identifier.
 */
namespace ZenvaLix.EntitiesV2
{
    public class MemberGroup
    {
        public string MemberGroupId { get; set; }
        public string Name { get; set; }
        public MemberGroup(string memberGroupId)
        {
            MemberGroupId = memberGroupId;
        }

        public MemberGroup(string memberGroupId, string name)
        {
            MemberGroupId = memberGroupId;
            Name = name;
        }

        public MemberGroup() {}
    }
}
