/*
 * Empty response type; saving user roles returns no data through it.
 */
namespace ZenvaLix.Pipelines.SaveUserRoles
{
    public class SaveUserRolesResponse
    {
    }
}
