/*
 * Exposes the current user's name as a read-only string.
 */
namespace ZenvaLix.Security
{
  public interface ICurrentUserNameService
  {
    string CurrentUserName { get; }
  }
}
