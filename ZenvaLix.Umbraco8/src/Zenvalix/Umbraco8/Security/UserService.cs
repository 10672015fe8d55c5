using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Umbraco.Core.Composing;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco8.Security
{
    /// <summary>
    /// Maps the host's back-office users to shop users, keyed by the back-office user name in ExternalId, and gives the
    /// current user, their name and the culture set for them in the back office.
    /// </summary>
    public class UserService : ZenvaLix.Security.IUserService
    {
        private static readonly object _lock = new object();
        private readonly global::Umbraco.Core.Services.IUserService _userService = Current.Services.UserService;

        [Mandatory]
        public ICurrentUserNameService CurrentUserNameService { get; set; }

        /// <summary>
        /// Only back-office users who may open the ZenvaLix section count as signed in to the shop.
        /// </summary>
        public virtual EntitiesV2.User GetCurrentUser()
        {
            var umbracoUser = _userService.GetByUsername(GetCurrentUserName());
            if (umbracoUser == null || !umbracoUser.AllowedSections.Contains(Constants.Sections.ZenvalixSectionAlias))
            {
                return null;
            }
            return MapUser(umbracoUser);
        }

        public virtual EntitiesV2.User GetUser(string userName)
        {
            var umbracoUser = _userService.GetByUsername(userName);
            return umbracoUser == null ? null : MapUser(umbracoUser);
        }

        public virtual IList<EntitiesV2.User> GetAllUsers()
        {
            long total;
            return _userService.GetAll(0, int.MaxValue, out total).Select(MapUser).ToList();
        }

        public virtual string GetCurrentUserName()
        {
            return CurrentUserNameService.CurrentUserName;
        }

        /// <summary>
        /// The back-office language of the current user, e.g. "da-DK"; the thread's culture when there is none.
        /// </summary>
        public virtual CultureInfo GetCurrentUserCulture()
        {
            var umbracoUser = _userService.GetByUsername(GetCurrentUserName());
            if (umbracoUser == null || string.IsNullOrWhiteSpace(umbracoUser.Language))
            {
                return Thread.CurrentThread.CurrentCulture;
            }
            return CultureInfo.CreateSpecificCulture(umbracoUser.Language);
        }

        protected virtual EntitiesV2.User MapUser(global::Umbraco.Core.Models.Membership.IUser umbracoUser)
        {
            var user = GetOrCreateUser(umbracoUser);
            user.UserName = umbracoUser.Username;
            user.FirstName = umbracoUser.Name != null ? umbracoUser.Name.Split(' ')[0] : umbracoUser.Username;
            user.IsAdmin = umbracoUser.Groups.Any(x => x.Alias == "admin");
            return user;
        }

        protected virtual EntitiesV2.User GetOrCreateUser(global::Umbraco.Core.Models.Membership.IUser umbracoUser)
        {
            // The lock spans lookup and save so concurrent calls do not create two shop users for one back-office user.
            lock (_lock)
            {
                var user = EntitiesV2.User.SingleOrDefault(x => x.ExternalId == umbracoUser.Username);
                if (user == null)
                {
                    user = new EntitiesV2.User(umbracoUser.Username) { ExternalId = umbracoUser.Username };
                    user.Save();
                }
                return user;
            }
        }
    }
}
