/*
 * Resolves the signed-in back-office user and maps Umbraco users to stored EntitiesV2.User
 * records. The current user name comes from the decrypted Umbraco auth cookie, and falls back to
 * the Windows or process user when there is no web request or no readable cookie. That name is
 * looked up through the default back-office membership provider and turned into an Umbraco User by
 * its provider key. MapUser then finds or creates the stored user and fills in its fields and
 * groups from the user type. GetCurrentUser caches its result per instance, and only for users
 * granted the zenvaLix application.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.Web.Security;
using Umbraco.Core;
using Umbraco.Core.Configuration;
using Umbraco.Core.Security;
using ZenvaLix.Infrastructure.Environment;
using ZenvaLix.Security;
using ZenvaLix.Umbraco7.Umbraco77Compatability;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco7.Security {
    public class UmbracoUserService : IUserService {
        #region Fields
        /// <summary>
        /// This lock is shared by all instances, so concurrent first lookups of one Umbraco id
        /// cannot each save a new user record.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly IWebRuntimeInspector _webRuntimeInspector;
        private readonly IUserGroupService _userGroupService;
        /// <summary>
        /// Filled from the Umbraco settings on first read and reused afterwards; it stays null if
        /// the setting itself is null.
        /// </summary>
        private string _defaultUmbracoUserMembershipProviderName;
        #endregion

        #region Properties
        /// <summary>
        /// Cached on this instance after the first successful lookup; a user without the zenvaLix
        /// application leaves it null, so the check runs again on every call.
        /// </summary>
        protected EntitiesV2.User CurrentUser { get; set; }
        public virtual string DefaultUmbracoUserMembershipProviderName {
            get
            {
                if (_defaultUmbracoUserMembershipProviderName == null) {
                    _defaultUmbracoUserMembershipProviderName = global::Umbraco.Core.Configuration.UmbracoConfig.For.UmbracoSettings().Providers.DefaultBackOfficeUserProvider;
                }
                return _defaultUmbracoUserMembershipProviderName;
            }
        }
        #endregion

        #region Constructors
        public UmbracoUserService(IWebRuntimeInspector webRuntimeInspector, IUserGroupService userGroupService) {
            _webRuntimeInspector = webRuntimeInspector;
            _userGroupService = userGroupService;
        }

        #endregion

        #region Implementation of IUserService
        public virtual EntitiesV2.User GetCurrentUser() {
            if(CurrentUser == null) {
                var currentUmbracoUserName = GetCurrentUserName();

                var umbracoUser = GetUserInternal(currentUmbracoUserName);
                // An unknown name returns null without caching anything, so the next call tries
                // again.
                if(umbracoUser == null) {
                    return null;
                }

                // Only let users with the zenvaLix application log in
                if(umbracoUser.Applications.Any(x => x.name == "zenvaLix")) {
                    // GetUser repeats the membership lookup and maps the user, which may save a
                    // new stored record on this first call.
                    CurrentUser = GetUser(currentUmbracoUserName);
                }
            }

            return CurrentUser;
        }

        protected virtual UmbracoBackOfficeIdentity GetCurrentUmbracoBackOfficeIdentity() {
            if(!_webRuntimeInspector.IsWebContext()) {
                return null;
            }

            // The cookie name comes from the Umbraco security settings. A missing cookie means
            // there is no back-office sign-in for this request.
            var authCookie = HttpContext.Current.Request.Cookies[global::Umbraco.Core.Configuration.UmbracoConfig.For.UmbracoSettings().Security.AuthCookieName];
            if(authCookie == null) {
                return null;
            }

            // A cookie that fails to decrypt or parse yields null instead of an exception.
            // GetCurrentUserName then falls back to the Windows identity.
            try {
                var formsTicket = FormsAuthentication.Decrypt(authCookie.Value);
                var identity = new UmbracoBackOfficeIdentity(formsTicket);
                return identity;
            } catch(CryptographicException) {
                return null;
            } catch(ArgumentException) {
                return null;
            }
        }

        public virtual string GetCurrentUserName() {
            var umbracoIdentity = GetCurrentUmbracoBackOfficeIdentity();

            // If there is no web context or no identity, the Windows identity name is used, and
            // Environment.UserName when that is null.
            if(umbracoIdentity == null || !_webRuntimeInspector.IsWebContext()) {
                var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                return identity != null ? identity.Name : Environment.UserName;
            }

            return ((ClaimsIdentity) umbracoIdentity).Name;
        }

        /// <summary>
        /// Outside an HTTP request the thread culture is used. Inside one, the Umbraco user comes
        /// from User.GetCurrent, or else by matching the numeric ExternalId of the mapped current
        /// user.
        /// </summary>
        public virtual CultureInfo GetCurrentUserCulture() {
            if (HttpContext.Current == null) {
                return Thread.CurrentThread.CurrentCulture;
            }
            
            var umbracoUser = User.GetCurrent();
            if (umbracoUser == null && GetCurrentUser() != null) {
                umbracoUser = User.getAll().FirstOrDefault(x => x.Id == Convert.ToInt32(GetCurrentUser().ExternalId));
            }
            
            if (umbracoUser == null || string.IsNullOrWhiteSpace(umbracoUser.Language)) {
                return Thread.CurrentThread.CurrentCulture;
            }

            // Umbraco language codes use underscores, so a Language of "en_US" becomes "en-US"
            // before the specific culture is created.
            return CultureInfo.CreateSpecificCulture(umbracoUser.Language.Replace("_", "-"));
        }

        protected virtual User GetUserInternal(string userName) {
            // A missing provider name, or a name with no registered provider, means no user can be
            // found, so null is returned.
            if(DefaultUmbracoUserMembershipProviderName == null) {
                return null;
            }

            if(Membership.Providers[DefaultUmbracoUserMembershipProviderName] == null) {
                return null;
            }
            var membershipUser = Membership.Providers[DefaultUmbracoUserMembershipProviderName].GetUser(userName, true);
            if (membershipUser == null || membershipUser.ProviderUserKey == null)
            {
                return null;
            }

            // The provider key is converted through its string form into the Umbraco user id, so a
            // key that is not numeric throws FormatException here.
            return new global::umbraco.BusinessLogic.User(Convert.ToInt32(membershipUser.ProviderUserKey.ToString()));
        }
        public virtual EntitiesV2.User GetUser(string userName) {
            var umbracoUser = GetUserInternal(userName);
            return MapUser(umbracoUser);
        }

        public virtual IList<EntitiesV2.User> GetAllUsers() {
            return User.getAll().Select(MapUser).ToList();
        }

        /// <summary>
        /// MapUser refreshes the mapped fields every time it runs. FirstName is the first
        /// space-separated word of Name, so "First Last" gives "First", and a null Name falls back
        /// to LoginName.
        /// </summary>
        protected virtual EntitiesV2.User MapUser(User umbracoUser) {
            var user = GetOrCreateUser(umbracoUser);

            user.UserName = umbracoUser.LoginName;
            user.ExternalId = umbracoUser.Id.ToString();
            user.IsAdmin = umbracoUser.IsAdmin();
            user.FirstName = umbracoUser.Name != null ? umbracoUser.Name.Split(' ')[0] : umbracoUser.LoginName;

            var userTypeName = umbracoUser.GetUserTypeName();

            // Groups are matched by exact, case-sensitive equality between their ExternalId and
            // the user type name, unlike the case-insensitive match in GetUserGroup.
            _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == userTypeName).ForEach(x => user.UserGroups.Add(x));

            return user;
        }

        protected virtual EntitiesV2.User GetOrCreateUser(User umbracoUser) {
            lock(_lock) {
                // Users are keyed by the Umbraco id as a string. A new record starts with the
                // login name and the groups for its user type, and is saved while the lock is
                // still held.
                var user = EntitiesV2.User.SingleOrDefault(x => x.ExternalId == umbracoUser.Id.ToString());
                if(user == null) {
                    var userTypeName = umbracoUser.GetUserTypeName();
                    user = new EntitiesV2.User(umbracoUser.LoginName) { ExternalId = umbracoUser.Id.ToString(), UserGroups = _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == userTypeName).ToList() };
                    user.Save();
                }
                return user;
            }
        }
        #endregion
    }
}
