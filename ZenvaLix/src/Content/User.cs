/*
 * Holds a user's name as a plain, settable property with no checks.
 */
namespace ZenvaLix.Content
{
    public class User
    {
        public string Name { get; set; }
    }
}
