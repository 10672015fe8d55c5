/*
 * Empty response type; saving user group roles returns no data here.
 */
namespace ZenvaLix.Pipelines.SaveUserGroupRoles
{
    public class SaveUserGroupRolesResponse
    {
    }
}
