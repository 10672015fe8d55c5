using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security
{
    /// <summary>
    /// Current user lookups may return null when nobody is logged in, so callers must check for
    /// null before use.
    /// </summary>
    public interface IUserService
    {
        /// <summary>
        /// Gets the current logged in user, please note that due to the caching done on the User object, any calls
        /// to User.Roles after RoleService has been called will NOT contain the new roles (if any were added).
        /// If you intend to use the Roles objects after calling RoleService, please call GetUser first, then you
        /// will get a new User object from the database, or clear the cache on the current user.
        /// </summary>
        /// <returns>The current user or null.</returns>
        User GetCurrentUser();
		/// <summary>
		/// Gets the user by user name.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <returns>The <cref name="User"/>.</returns>
        User GetUser(string userName);
        /// <summary>
        /// Gets all users. Warning - can return a lot of records.
        /// </summary>
        IList<User> GetAllUsers();
		/// <summary>
		/// Gets the name of the current user.
		/// </summary>
		/// <returns>The user name or null.</returns>
        string GetCurrentUserName();
        /// <summary>
        /// Get the user culture, Set in backoffice - User properties
        /// </summary>
        /// <returns>CultureInfo</returns>
        CultureInfo GetCurrentUserCulture();
    }
}
