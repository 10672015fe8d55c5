/*
 * Holds only the name of an Umbraco user type or user group.
 */
namespace ZenvaLix.Umbraco7.Model
{
    public class UserType
    {
        public string Name { get; set; }
    }
}
