using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Umbraco.Core;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco7.Umbraco77Compatability
{
    public static class UmbracoUserExtensions
    {
        /// <summary>
        /// Uses reflection to get user type name of the user. This is used to determine if the user is an Administrator or not, which is then used
        /// when controlling access to the "default" admin area.
        /// </summary>
        public static string GetUserTypeName(this User umbracoUser)
        {
            //Fetch user type if step up is of type legacy User
            var userType = TryGetUserTypeNameForUmbracoBelow77(umbracoUser);
            // An empty result from the legacy lookup means the older API is not present here, so
            // the newer user service is tried next.
            if (!string.IsNullOrEmpty(userType))
            {
                return userType;
            }

            //Fetch user type if step up is of type Umbraco.Core.Models.Membership.User
            return TryGetUserTypeNameForUmbraco77(umbracoUser);
        }

        /// <summary>
        /// Tries to get get user type if current setup is of type Umbraco.Core.Models.Membership.User.
        /// </summary>
        private static string TryGetUserTypeNameForUmbraco77(User umbracoUser)
        {
            var userService = GetUmbracoUserService();

            // Throws when the service or GetByUsername is missing, or when no user has this login
            // name.
            var value = userService.GetType().GetMethod("GetByUsername").Invoke(userService, new object[] { umbracoUser.LoginName });

            var type = value.GetType();

            object userTypeValue = null;

            var userTypeProperty = type.GetAllProperties().FirstOrDefault(x => x.Name.Equals("Umbraco.Core.Models.Membership.IUser.UserType"));
            if (userTypeProperty != null)
            {
                userTypeValue = userTypeProperty.GetValue(value);
            }

            if (userTypeValue != null)
            {
                var umbracoUserTypeNameProperty = userTypeValue.GetType().GetProperty("Name");

                if (umbracoUserTypeNameProperty != null)
                {
                    return umbracoUserTypeNameProperty.GetValue(userTypeValue).ToString();
                }
            }

            // Empty means no user type could be read; the caller gets the empty string, not null.
            return string.Empty;
        }

        /// <summary>
        /// Tries to get get user type if current setup is of type umbraco.BusinessLogic.User.
        /// </summary>
        private static string TryGetUserTypeNameForUmbracoBelow77(User umbracoUser)
        {
            // The getter is looked up by name so this builds against both CMS versions; ToString
            // throws if the getter returns null.
            var getUserType = umbracoUser.GetType().GetMethods().FirstOrDefault(x => x.Name.Equals("get_UserType"));

            if (getUserType != null)
            {
                return getUserType.Invoke(umbracoUser, new object[0]).ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Types without a readable Name property are skipped, so this list can be shorter than the
        /// CMS list.
        /// </summary>
        public static IList<Model.UserType> GetAllUserGroups()
        {
            var umbracoUserTypes = AllUmbracoUserTypesByReflection();
            var userTypes = new List<Model.UserType>();
            foreach (var userType in umbracoUserTypes)
            {
                var umbracoUserTypeNameProperty = userType.GetType().GetProperty("Name");
                
                if(umbracoUserTypeNameProperty != null)
                {
                    var name = umbracoUserTypeNameProperty.GetValue(userType).ToString();
                    userTypes.Add(new Model.UserType() { Name = name });
                }
            }

            return userTypes;
        }

        /// <summary>
        /// Uses reflection to get User types. Used to handle differences between Umbraco 7 and 7.7.
        /// </summary>
        private static List<object> AllUmbracoUserTypesByReflection()
        {
            List<object> umbracoUserTypes;

            //First try to get GetAllUserTypes method via the User type (Umbraco under 7.7)
            var type = FindUserTypeFromRuntimeAssembly();

            // The legacy static UserType class exists only in older CMS versions; when it is
            // absent, user groups are used in place of user types.
            if (type != null)
            {
                // The static method is invoked with the Type as its target, which reflection
                // ignores for static methods.
                umbracoUserTypes = type.GetMethod("GetAllUserTypes").Invoke(type, new object[] { }).TryConvertTo<IEnumerable<object>>().Result.ToList();
            }
            //Next try to get GetAllUserTypes method via the UserService (Umbraco from 7.7)
            else
            {
                var userService = GetUmbracoUserService();
                // An empty id array is passed to ask for all groups; if the conversion fails,
                // Result is null and ToList throws.
                umbracoUserTypes = userService.GetType().GetMethod("GetAllUserGroups").Invoke(userService, new object[] { new int[] {} }).TryConvertTo<IEnumerable<object>>().Result.ToList();
            }

            return umbracoUserTypes;
        }

        private static Type FindUserTypeFromRuntimeAssembly()
        {
            // GetTypes loads every type in the CMS assembly; this scan runs on each call.
            return typeof(User).Assembly.GetTypes().Where(type => type.FullName == "umbraco.BusinessLogic.UserType").FirstOrDefault();
        }

        private static object GetUmbracoUserService()
        {
            var property = ApplicationContext.Current.Services.GetType().GetProperty("UserService");

            if (property != null)
            {
                return property.GetValue(ApplicationContext.Current.Services);
            }

            // Null here makes the callers throw when they invoke methods on the service.
            return null;
        }
    }
}
