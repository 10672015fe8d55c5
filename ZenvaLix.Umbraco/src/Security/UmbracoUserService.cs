/*
 * Resolves ZenvaLix User entities from Umbraco back-office users through the configured
 * back-office membership provider. A user name becomes a provider user, and its provider key
 * becomes an Umbraco user id. That Umbraco user becomes a ZenvaLix User, found by ExternalId or
 * created and saved, with groups taken from IUserGroupService. Outside a web context the Windows
 * identity name is used instead. GetCurrentUser keeps its first non-null result for the life of
 * the service instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Security;
using ZenvaLix.Runtime;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Environment;
using System.Threading;
using System.Security.Principal;
using System.Web.Security;
using Umbraco.Core;

namespace ZenvaLix.Umbraco.Security
{
    public class UmbracoUserService : IUserService
    {
        private static readonly object _lock = new object();
        private readonly IWebRuntimeInspector _webRuntimeInspector;
        private readonly IUserGroupService _userGroupService;
        private string _defaultUmbracoUserMembershipProviderName;

        public UmbracoUserService(IWebRuntimeInspector webRuntimeInspector, IUserGroupService userGroupService)
        {
            _webRuntimeInspector = webRuntimeInspector;
            _userGroupService = userGroupService;
            
        }
        protected User CurrentUser { get; set; }

        public virtual string DefaultUmbracoUserMembershipProviderName
        {
            get
            {
                // A null setting is read again on each call, since null also marks the value as
                // not yet loaded.
                if (_defaultUmbracoUserMembershipProviderName == null)
                {
                    _defaultUmbracoUserMembershipProviderName = umbraco.UmbracoSettings.DefaultBackofficeProvider;
                }
                return _defaultUmbracoUserMembershipProviderName;
            }
        }

        public virtual User GetCurrentUser()
        {
            // Only a non-null result is kept; a null result is looked up again on the next call.
            if (CurrentUser == null)
            {
                CurrentUser = GetUser(GetCurrentUserName());
            }
            return CurrentUser;
        }

        public virtual string GetCurrentUserName()
        {
            if (!_webRuntimeInspector.IsWebContext())
            {
                return WindowsIdentity.GetCurrent().Name;
            }

            var user = umbraco.BusinessLogic.User.GetCurrent();
            MembershipUser membershipUser = null;
            // Any of these can fail: no current Umbraco user, no provider name, or no provider of
            // that name; each leaves membershipUser null.
            if (user != null && DefaultUmbracoUserMembershipProviderName != null && Membership.Providers[DefaultUmbracoUserMembershipProviderName] != null)
            {
                membershipUser = Membership.Providers[DefaultUmbracoUserMembershipProviderName].GetUser(user.LoginName, true);
            }
            // Without a membership user, the process's Environment.UserName is returned rather
            // than null.
            return membershipUser == null ? Environment.UserName : membershipUser.UserName;
                
        }

        public virtual CultureInfo GetCurrentUserCulture()
        {
            // Without an HTTP context the thread's culture is used, as it also is when the Umbraco
            // user has no language.
            if (System.Web.HttpContext.Current == null) return Thread.CurrentThread.CurrentCulture;
            umbraco.BusinessLogic.User currentUmbracoUser = umbraco.BusinessLogic.User.GetCurrent();

            if (currentUmbracoUser == null || string.IsNullOrWhiteSpace(currentUmbracoUser.Language))
            {
                return Thread.CurrentThread.CurrentCulture;
            }
            // Underscores are changed to hyphens first, so "en_US" becomes "en-US" before
            // CreateSpecificCulture.
            return CultureInfo.CreateSpecificCulture(currentUmbracoUser.Language.Replace("_", "-"));
        }

        private umbraco.BusinessLogic.User GetUserInternal(string userName)
        {
            MembershipUser membershipUser = null;
            if (DefaultUmbracoUserMembershipProviderName != null && Membership.Providers[DefaultUmbracoUserMembershipProviderName] != null)
            {
                membershipUser = Membership.Providers[DefaultUmbracoUserMembershipProviderName].GetUser(userName, true);
            }
            // The provider user key must parse as an integer CMS user id. If the provider is
            // missing or the user is unknown, membershipUser stays null and no user is returned.
            if (membershipUser == null) return null;
            return new umbraco.BusinessLogic.User(Convert.ToInt32(membershipUser.ProviderUserKey.ToString()));
        }

        public virtual User GetUser(string userName)
        {
            var umbracoUser = GetUserInternal(userName);
            if (umbracoUser == null) return null;
            var q = User.SingleOrDefault(x => x.ExternalId == umbracoUser.Id.ToString());
            return MapUser(umbracoUser);
        }


        public virtual IList<User> GetAllUsers()
        {
            var users = umbraco.BusinessLogic.User.getAll();
            return users.Select(MapUser).ToList();
        }


        private User MapUser(umbraco.BusinessLogic.User umbracoUser)
        {
            User user = GetOrCreateUser(umbracoUser);
            user.UserName = umbracoUser.LoginName;
            user.ExternalId = umbracoUser.Id.ToString();
            // The alias check ignores case, so "Admin" and "admin" both mark the user as admin.
            user.IsAdmin = umbracoUser.UserType.Alias.ToLower() == "admin";

            // Groups whose ExternalId equals the user's Umbraco type id are appended to
            // UserGroups.
            _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == umbracoUser.UserType.Id.ToString()).ForEach(x => user.UserGroups.Add(x));

            return user;
        }

        private User GetOrCreateUser(umbraco.BusinessLogic.User umbracoUser)
        {
            // The lock is held over find-then-create so two threads mapping the same Umbraco user
            // do not both save a User.
            lock (_lock)
            {
                var user = User.SingleOrDefault(x => x.ExternalId == umbracoUser.Id.ToString());
                if (user == null)
                {
                    // A new User starts with the login name and the groups matching its Umbraco
                    // type, then is saved once.
                    user = new User(umbracoUser.LoginName)
                    {
                        ExternalId = umbracoUser.Id.ToString(),
                        UserGroups =
                            _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == umbracoUser.UserType.Id.ToString()).ToList()
                    };
                    user.Save();
                }
                return user;
            }
        }

    }
}
