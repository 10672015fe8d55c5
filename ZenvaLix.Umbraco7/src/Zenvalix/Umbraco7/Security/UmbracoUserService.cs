/*
 * Maps Umbraco back-office users to ZenvaLix User entities. To find the current user, it takes the
 * name from CurrentUserNameService and resolves it through the default back-office membership
 * provider to an Umbraco user id. That user is mapped and cached in CurrentUser only if it has the
 * "zenvaLix" application. Mapping finds or creates a User whose ExternalId is the Umbraco id as a
 * string, under a static lock. It then refreshes the user's fields and adds the IUserGroupService
 * groups whose ExternalId equals the Umbraco user type name.
 */
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Umbraco7.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using global::Umbraco.Core;
    using global::Umbraco.Core.Configuration;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Environment;
    using ZenvaLix.Security;
    using ZenvaLix.Umbraco7.Umbraco77Compatability;

    public class UmbracoUserService : IUserService
    {
        private readonly IWebRuntimeInspector _webRuntimeInspector;
        private readonly IUserGroupService _userGroupService;
        private string _defaultUmbracoUserMembershipProviderName;

        [Mandatory]
        public ICurrentUserNameService CurrentUserNameService { get; set; }

        public UmbracoUserService(IWebRuntimeInspector webRuntimeInspector, IUserGroupService userGroupService)
        {
            _webRuntimeInspector = webRuntimeInspector;
            _userGroupService = userGroupService;
        }

        protected User CurrentUser { get; set; }

        /// <summary>
        /// The provider name is read from Umbraco settings on first use and kept. A null setting is
        /// read again on every access.
        /// </summary>
        public virtual string DefaultUmbracoUserMembershipProviderName
        {
            get
            {
                if (_defaultUmbracoUserMembershipProviderName == null)
                {
                    _defaultUmbracoUserMembershipProviderName = UmbracoConfig.For.UmbracoSettings().Providers.DefaultBackOfficeUserProvider;
                }
                return _defaultUmbracoUserMembershipProviderName;
            }
        }

        public virtual User GetCurrentUser()
        {
            // A user without access to the zenvaLix application is not cached, so each call
            // repeats the lookup and returns null.
            if (this.CurrentUser == null)
            {
                var storedCurrentUserName = CurrentUserNameService.CurrentUserName;
                var currentUmbracoUser = GetUserInternal(storedCurrentUserName);
                if (currentUmbracoUser == null)
                {
                    return null;
                }

                // if the user has access to the zenvaLix application we take it all the way
                if (currentUmbracoUser.Applications.Any(x => x.alias == "zenvaLix"))
                {
                    // GetUser runs the provider lookup again by name and maps the result, rather
                    // than reusing currentUmbracoUser.
                    this.CurrentUser = this.GetUser(storedCurrentUserName);
                }
            }

            return this.CurrentUser;
        }

        public virtual global::System.Globalization.CultureInfo GetCurrentUserCulture()
        {
            // With no HTTP context, the thread culture is used.
            if (HttpContext.Current == null)
            {
                return Thread.CurrentThread.CurrentCulture;
            }

            // Tries the Umbraco back-office current user first. If there is none, it falls back to
            // the Umbraco user whose id equals the ExternalId of GetCurrentUser.
            var user = global::umbraco.BusinessLogic.User.GetCurrent() ?? global::umbraco.BusinessLogic.User.getAll().FirstOrDefault(x => x.Id == Convert.ToInt32(this.GetCurrentUser().ExternalId));

            if (user == null || string.IsNullOrWhiteSpace(user.Language))
            {
                return Thread.CurrentThread.CurrentCulture;
            }

            // Umbraco stores languages with underscores, for example "en_US" becomes "en-US"
            // before the specific culture is created.
            return System.Globalization.CultureInfo.CreateSpecificCulture(user.Language.Replace("_", "-"));
        }

        protected virtual global::umbraco.BusinessLogic.User GetUserInternal(string userName)
        {
            // Returns null when no provider name is configured, when the provider is not
            // registered, when the user is not found, or when the user has no ProviderUserKey.
            if (DefaultUmbracoUserMembershipProviderName == null)
            {
                return null;
            }

            if (Membership.Providers[DefaultUmbracoUserMembershipProviderName] == null)
            {
                return null;
            }

            var user = Membership.Providers[DefaultUmbracoUserMembershipProviderName].GetUser(userName, true);
            if (user == null || user.ProviderUserKey == null)
            {
                return null;
            }

            // The provider key is converted through its string form, for example key 5 becomes "5"
            // and then 5, and the Umbraco user is loaded by that id.
            return new global::umbraco.BusinessLogic.User(Convert.ToInt32(user.ProviderUserKey.ToString()));
        }

        public virtual User GetUser(string userName)
        {
            var umbracoUser = GetUserInternal(userName);
            return MapUser(umbracoUser);
        }

        public virtual IList<User> GetAllUsers()
        {
            return global::umbraco.BusinessLogic.User.getAll().Select(MapUser).ToList();
        }

        protected virtual User MapUser(global::umbraco.BusinessLogic.User umbracoUser) {
            var user = GetOrCreateUser(umbracoUser);
            // These fields are refreshed on every map but are not saved here.
            user.UserName = umbracoUser.LoginName;
            user.ExternalId = umbracoUser.Id.ToString();
            user.IsAdmin = umbracoUser.IsAdmin();
            // FirstName is the first space-separated word of Name, for example "Ann Lee" gives
            // "Ann". A null Name falls back to the login name.
            user.FirstName = umbracoUser.Name != null ? umbracoUser.Name.Split(' ')[0] : umbracoUser.LoginName;

            var userTypeName = umbracoUser.GetUserTypeName();

            // Matching groups are appended to the user's existing UserGroups collection.
            _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == userTypeName).ForEach(x => {
                user.UserGroups.Add(x);
            });

            return user;
        }

        /// <summary>
        /// This static lock is shared by all instances, so concurrent find-or-create calls in this
        /// process run one at a time.
        /// </summary>
        private static readonly object _lock = new object();

        protected virtual User GetOrCreateUser(global::umbraco.BusinessLogic.User umbracoUser) {
            lock(_lock) {
                // Users are matched on ExternalId, the Umbraco user id as a string, so a change of
                // login name still finds the same record.
                User user = User.SingleOrDefault(x => x.ExternalId == umbracoUser.Id.ToString());

                if(user == null) {
                    var userTypeName = umbracoUser.GetUserTypeName();
                    // A new user is saved with its login name, its ExternalId and the groups that
                    // match its user type name.
                    user = new User(umbracoUser.LoginName) {
                        ExternalId = umbracoUser.Id.ToString(),
                        UserGroups = _userGroupService.GetAllUserGroups().Where(x => x.ExternalId == userTypeName).ToList()
                    };

                    user.Save();
                }

                return user;
            }
        }
    }
}
