/*
 * A plain data holder for a member's id, email, login name and password, all stored as strings.
 */
namespace ZenvaLix.EntitiesV2
{
    public class Member
    {
        public string MemberId { get; set; }

        public string Email { get; set; }

        public string LoginName { get; set; }

        public string Password { get; set; }
    }
}
