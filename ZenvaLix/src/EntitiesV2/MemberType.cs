/*
 * Holds a member type's string identifier and name; the one-argument constructor leaves Name null,
 * and the parameterless one leaves both null.
 */
namespace ZenvaLix.EntitiesV2
{
    public class MemberType
    {
        public string MemberTypeId { get; set; }
        public string Name { get; set; }
        public MemberType(string id, string name)
        {
            MemberTypeId = id;
            Name = name;
        }

        public MemberType(string id)
        {
            MemberTypeId = id;
        }

        public MemberType() {}
    }
}
