/*
 * Declares an operation that ensures roles are up to date and reports a bool.
 */
namespace ZenvaLix.Security
{
    public interface IEnsureRolesAreUpToDateService
    {
        bool EnsureRolesAreUpToDate();
    }
}
