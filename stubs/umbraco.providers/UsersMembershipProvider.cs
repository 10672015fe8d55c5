// Stand-in for Umbraco 7's umbraco.providers.UsersMembershipProvider (a CMS host, not rebuilt): the membership
// provider over the host's back-office users (umbraco.BusinessLogic.User). It finds a user by login name and checks a
// user's password. The stand-in host keeps no passwords, so a user's comes from the provider's attribute named after the
// user's login name in web.config (adminPassword for the administrator, user 0, made at install); without it that user
// does not sign in. Nothing else is supported.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;
using umbraco.BusinessLogic;

namespace umbraco.providers
{
    public class UsersMembershipProvider : MembershipProvider
    {
        private NameValueCollection _config;

        public override void Initialize(string name, NameValueCollection config)
        {
            _config = new NameValueCollection(config);
            base.Initialize(name, config);
        }

        /// <summary>The back-office user with this login name, keyed by the user's id; null when there is none.</summary>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            var user = FindUser(username);
            if (user == null)
            {
                return null;
            }
            // The user always comes back approved and not locked out, with a null email, question
            // and comment and all dates set to DateTime.MinValue. This holds whatever the host
            // records, while Umbraco's provider fills these values from the user.
            return new MembershipUser(Name, user.LoginName, user.Id, null, null, null, true, false,
                DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
        }

        /// <summary>True when the user exists and the password is theirs.</summary>
        public override bool ValidateUser(string username, string password)
        {
            var user = FindUser(username);
            var stored = user == null ? null : _config[user.LoginName + "Password"];
            // The check is a plain, case-sensitive string comparison, while Umbraco's provider
            // checks against the user's stored, encoded password.
            return !string.IsNullOrEmpty(stored) && password == stored;
        }

        private static User FindUser(string username)
        {
            return User.getAll().FirstOrDefault(x => x.LoginName == username);
        }

        /// <summary>
        /// This setting and every member after it throw NotSupportedException in this stub,
        /// including GetUser by provider key. Umbraco's provider instead returns its configured
        /// values and carries out those operations.
        /// </summary>
        public override string ApplicationName
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override bool EnablePasswordRetrieval
        {
            get { throw new NotSupportedException(); }
        }

        public override bool EnablePasswordReset
        {
            get { throw new NotSupportedException(); }
        }

        public override bool RequiresQuestionAndAnswer
        {
            get { throw new NotSupportedException(); }
        }

        public override int MaxInvalidPasswordAttempts
        {
            get { throw new NotSupportedException(); }
        }

        public override int PasswordAttemptWindow
        {
            get { throw new NotSupportedException(); }
        }

        public override bool RequiresUniqueEmail
        {
            get { throw new NotSupportedException(); }
        }

        public override MembershipPasswordFormat PasswordFormat
        {
            get { throw new NotSupportedException(); }
        }

        public override int MinRequiredPasswordLength
        {
            get { throw new NotSupportedException(); }
        }

        public override int MinRequiredNonAlphanumericCharacters
        {
            get { throw new NotSupportedException(); }
        }

        public override string PasswordStrengthRegularExpression
        {
            get { throw new NotSupportedException(); }
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            throw new NotSupportedException();
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            throw new NotSupportedException();
        }

        public override string GetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            throw new NotSupportedException();
        }

        public override string ResetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        public override void UpdateUser(MembershipUser user)
        {
            throw new NotSupportedException();
        }

        public override bool UnlockUser(string userName)
        {
            throw new NotSupportedException();
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            throw new NotSupportedException();
        }

        public override string GetUserNameByEmail(string email)
        {
            throw new NotSupportedException();
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override int GetNumberOfUsersOnline()
        {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }
    }
}
