// Stand-in for Umbraco 8's back-office authentication (Umbraco.Web.Security; a CMS host, not rebuilt): a signed-in
// back-office user carries a forms ticket in the back-office cookie (UMB_UCONTEXT); the users' membership provider
// checks the "admin" user's password (adminPassword in web.config); the members' provider answers for the site's
// members as the host's member service keeps them.
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using Umbraco.Core.Composing;
using Umbraco.Core.Security;

namespace Umbraco.Web.Security
{
    public static class AuthenticationExtensions
    {
        public const string AuthCookieName = "UMB_UCONTEXT";

        /// <summary>The back-office user of the request, or null; with authenticatedOnly an expired ticket counts as none.</summary>
        public static UmbracoBackOfficeIdentity GetCurrentIdentity(this HttpContextBase http, bool authenticatedOnly)
        {
            var cookie = http.Request.Cookies[AuthCookieName];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
            {
                return null;
            }
            try
            {
                var ticket = FormsAuthentication.Decrypt(cookie.Value);
                return ticket == null || (authenticatedOnly && ticket.Expired) ? null : new UmbracoBackOfficeIdentity(ticket);
            }
            catch (CryptographicException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>Puts a ticket for the user in the back-office cookie, good for the host's 20 minutes.</summary>
        public static void SignIn(HttpResponseBase response, string userName)
        {
            // The ticket is a forms ticket sealed by FormsAuthentication, whereas Umbraco 8 puts
            // an OWIN authentication ticket in this cookie.
            var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddMinutes(20), false, string.Empty, FormsAuthentication.FormsCookiePath);
            response.Cookies.Add(new HttpCookie(AuthCookieName, FormsAuthentication.Encrypt(ticket)) { Path = FormsAuthentication.FormsCookiePath, HttpOnly = true });
        }
    }
}

namespace Umbraco.Web.Security.Providers
{
    /// <summary>The members of MembershipProvider the host's providers don't serve.</summary>
    public abstract class UmbracoMembershipProviderBase : MembershipProvider
    {
        public override string ApplicationName { get; set; }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return 5; } }
        public override int PasswordAttemptWindow { get { return 10; } }
        public override bool RequiresUniqueEmail { get { return true; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override int MinRequiredPasswordLength { get { return 8; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override string PasswordStrengthRegularExpression { get { return string.Empty; } }
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
        public override bool ValidateUser(string username, string password) { return false; }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(string username, bool userIsOnline) { return null; }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }

    public class UsersMembershipProvider : UmbracoMembershipProviderBase
    {
        private string _adminPassword;

        public override void Initialize(string name, NameValueCollection config)
        {
            _adminPassword = config["adminPassword"];
            config.Remove("adminPassword");
            base.Initialize(name, config);
        }

        public override bool ValidateUser(string username, string password)
        {
            // Only the user "admin" can sign in, with the adminPassword value from web.config, and
            // an empty or missing value lets no one in. This differs from Umbraco, which checks
            // each back-office user's stored, hashed password in its database.
            return string.Equals(username, "admin", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(_adminPassword) && password == _adminPassword
                && Current.Services.UserService.GetByUsername(username) != null;
        }
    }

    public class MembersMembershipProvider : UmbracoMembershipProviderBase
    {
        /// <summary>The member of that user name; userIsOnline marks the member as active now.</summary>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            var member = string.IsNullOrEmpty(username) ? null : Current.Services.MemberService.GetByUsername(username);
            if (member == null)
            {
                return null;
            }
            var never = new DateTime(1754, 1, 1);
            return new MembershipUser(Name, member.Username, member.Id, member.Email, null, null, true, false, never, never, userIsOnline ? DateTime.Now : never, never, never);
        }
    }
}
