// Stand-in for Umbraco 7's back-office users in the businesslogic assembly (umbraco.BusinessLogic.User, UserType,
// Application; a CMS host, not rebuilt): the users, their user types and the sections they may open, held in
// memory as a host has them after install with the ZenvaLix package: one administrator with every section.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace umbraco.BusinessLogic
{
    /// <summary>A back-office section.</summary>
    public partial class Application
    {
        public Application(string name, string alias, string icon)
        {
            this.name = name;
            this.alias = alias;
            this.icon = icon;
        }

        public string name { get; set; }

        public string alias { get; set; }

        public string icon { get; set; }
    }

    public class UserType
    {
        private static readonly List<UserType> _userTypes = new List<UserType>
        {
            new UserType(1, "admin", "Administrators"),
            new UserType(2, "editor", "Editors")
        };

        public UserType(int id, string alias, string name)
        {
            Id = id;
            Alias = alias;
            Name = name;
        }

        public int Id { get; private set; }

        public string Alias { get; private set; }

        public string Name { get; private set; }

        public static List<UserType> GetAllUserTypes()
        {
            return _userTypes.ToList();
        }

        /// <summary>The user type reads as its name.</summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public partial class User
    {
        /// <summary>
        /// Users are fixed here and kept only in memory; Umbraco's User reads and writes its
        /// back-office users in the database, so none can be added or changed in this stub.
        /// </summary>
        private static readonly List<User> _users = new List<User>
        {
            new User
            {
                Id = 0,
                LoginName = "admin",
                Name = "Administrator",
                Language = "en",
                StartNodeId = -1,
                StartMediaId = -1,
                UserType = UserType.GetAllUserTypes().First(x => x.Alias == "admin"),
                Applications = new[]
                {
                    new Application("Content", "content", "file"),
                    new Application("Media", "media", "picture"),
                    new Application("Settings", "settings", "settings"),
                    new Application("Developer", "developer", "developer"),
                    new Application("Users", "users", "user"),
                    new Application("Members", "member", "users"),
                    new Application("zenvaLix", "zenvaLix", "zenvaLix.gif")
                }
            },
            // A back-office user who is no administrator: ZenvaLix's access rights (its roles) decide what this user sees.
            new User
            {
                Id = 1,
                LoginName = "editor",
                Name = "Editor",
                Language = "en",
                StartNodeId = -1,
                StartMediaId = -1,
                UserType = UserType.GetAllUserTypes().First(x => x.Alias == "editor"),
                Applications = new[] { new Application("zenvaLix", "zenvaLix", "zenvaLix.gif") }
            }
        };

        private User()
        {
        }

        public User(int id)
            : this(Find(x => x.Id == id, id.ToString()))
        {
        }

        public User(string loginName)
            : this(Find(x => x.LoginName == loginName, loginName))
        {
        }

        private User(User stored)
        {
            Id = stored.Id;
            LoginName = stored.LoginName;
            Name = stored.Name;
            Language = stored.Language;
            StartNodeId = stored.StartNodeId;
            StartMediaId = stored.StartMediaId;
            UserType = stored.UserType;
            Applications = stored.Applications;
        }

        public int Id { get; private set; }

        public string LoginName { get; private set; }

        public string Name { get; private set; }

        /// <summary>The user's back-office language, such as "en" or "da_DK".</summary>
        public string Language { get; private set; }

        public int StartNodeId { get; private set; }

        public int StartMediaId { get; private set; }

        public UserType UserType { get; private set; }

        public Application[] Applications { get; private set; }

        public bool IsAdmin()
        {
            return UserType != null && UserType.Alias == "admin";
        }

        /// <summary>
        /// The back-office user of the current request (the request's signed-in user), or null.
        /// </summary>
        public static User GetCurrent()
        {
            // This stub takes any authenticated request user whose name matches a login name;
            // Umbraco takes the back-office user from its own back-office sign-in instead.
            var context = HttpContext.Current;
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated)
            {
                return null;
            }

            var stored = _users.FirstOrDefault(x => x.LoginName == context.User.Identity.Name);
            return stored == null ? null : new User(stored);
        }

        public static User[] getAll()
        {
            return _users.Select(x => new User(x)).ToArray();
        }

        private static User Find(Func<User, bool> match, string key)
        {
            var stored = _users.FirstOrDefault(match);
            if (stored == null)
            {
                throw new ArgumentException("No user '" + key + "'");
            }
            return stored;
        }
    }
}
