using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security
{
    /// <summary>
    /// Looks members up and creates them; GetCurrentMember returns null when no one is logged in.
    /// </summary>
    public interface IMemberService
    {
        /// <summary>
        /// Gets the member groups.
        /// </summary>
        /// <returns></returns>
        IList<MemberGroup> GetMemberGroups();

        /// <summary>
        /// Gets the member types.
        /// </summary>
        /// <returns></returns>
        IList<MemberType> GetMemberTypes();

        /// <summary>
        /// Determines whether [is logged in].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is logged in]; otherwise, <c>false</c>.
        /// </returns>
        bool IsLoggedIn();
        /// <summary>
        /// Determines whether the specified email address is member.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <returns>
        /// 	<c>true</c> if the specified email address is member; otherwise, <c>false</c>.
        /// </returns>
        bool IsMember(string emailAddress);

        /// <summary>
        /// Gets the currently logged in member.
        /// </summary>
        /// <returns>Returns the logged in member. If the user is not logged in it will return null.</returns>
        Member GetCurrentMember();

        /// <summary>
        /// Gets the member from email.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns></returns>
        Member GetMemberFromEmail(string email);

        /// <summary>
        /// Gets the member from login name.
        /// </summary>
        /// <param name="loginName">Name of the login.</param>
        /// <returns></returns>
        Member GetMemberFromLoginName(string loginName);

        /// <summary>
        /// Makes the new.
        /// </summary>
        /// <param name="loginName">Name of the login.</param>
        /// <param name="password">The password.</param>
        /// <param name="email">The email.</param>
        /// <param name="memberType">Type of the member.</param>
        /// <param name="memberGroup">The member group.</param>
        /// <returns></returns>
        Member MakeNew(string loginName, string password, string email, MemberType memberType, MemberGroup memberGroup);
    }
}
