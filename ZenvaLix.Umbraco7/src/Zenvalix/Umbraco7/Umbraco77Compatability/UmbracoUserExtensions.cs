/*
 * Reads Umbraco user types or user groups by reflection, so the same code runs whether or not the
 * legacy UserType class and accessor exist at runtime. For one user, it first tries the legacy
 * get_UserType accessor. Only if that gives an empty result does it look the user up through the
 * user service by login name. For the full list, it uses the legacy UserType class when the User
 * assembly contains it and the user service's GetAllUserGroups otherwise. Either way, each
 * object's Name property is copied into a model UserType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenvaLix.Umbraco7.Model;
using umbraco.BusinessLogic.Actions;
using Umbraco.Core;

namespace ZenvaLix.Umbraco7.Umbraco77Compatability
{
    using System.Reflection;
    using Umbraco.Web;

    public static class UmbracoUserExtensions
    {
        public static string GetUserTypeName(this umbraco.BusinessLogic.User umbracoUser)
        {
            string result = TryGetUserTypeNameForUmbracoBelow77(umbracoUser);

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return TryGetUserTypeNameForUmbraco77(umbracoUser);
        }

        private static string TryGetUserTypeNameForUmbraco77(umbraco.BusinessLogic.User umbracoUser)
        {
            var userService = GetUmbracoUserService();
            // GetByUsername is found by name on the service's runtime type and called with the
            // legacy user's login name.
            var user = userService.GetType().GetMethod("GetByUsername").Invoke(userService, new object[] { umbracoUser.LoginName });

            var userType = user.GetType();

            object userTypeAsObject = null;

            // This is the name an explicit implementation of IUser.UserType carries in reflection,
            // so a plain lookup of UserType would not find it.
            var userTypeProperty = Umbraco.Core.TypeExtensions.GetAllProperties(userType).FirstOrDefault(x => x.Name == "Umbraco.Core.Models.Membership.IUser.UserType");

            if(userTypeProperty != null)
            {
                userTypeAsObject = userTypeProperty.GetValue(user);
            }

            if(userTypeAsObject != null)
            {
                var nameProperty = userTypeAsObject.GetType().GetProperty("Name");

                if(nameProperty != null)
                {
                    return nameProperty.GetValue(userTypeAsObject).ToString();
                }
            }

            // Empty rather than null when either property is missing or the user type value is
            // null, which lets the caller test with IsNullOrEmpty.
            return string.Empty;
        }

        private static string TryGetUserTypeNameForUmbracoBelow77(umbraco.BusinessLogic.User umbracoUser)
        {
            // The accessor is found by name among the public methods, so no compile-time reference
            // to a UserType property is needed; the name is whatever ToString of the returned
            // value gives.
            var nameProperty = umbracoUser.GetType().GetMethods().FirstOrDefault(x => x.Name == "get_UserType");

            if(nameProperty != null)
            {
                return nameProperty.Invoke(umbracoUser, new object[]{}).ToString();
            }

            return string.Empty;
        }

        public static IList<UserType> GetAllUserGroups()
        {
            var userTypes = AllUmbracoUserTypesByReflection();

            var allUserTypes = new List<UserType>();
            foreach(var reflectionUserType in userTypes)
            {
                // Objects without a Name property are skipped, so the result can be shorter than
                // the source list.
                var nameProperty = reflectionUserType.GetType().GetProperty("Name");
                
                if (nameProperty != null)
                {
                    var value = nameProperty.GetValue(reflectionUserType);
                    allUserTypes.Add(new UserType{Name = value.ToString()});
                }
            }
            return allUserTypes;
        }

        private static List<object> AllUmbracoUserTypesByReflection()
        {
            var allUserTypes = new List<object>();

            var userType = FindUserTypeFromRuntimeAssembly();

            if(userType != null)
            {
                var allUserTypesMethodDefinition = userType.GetMethod("GetAllUserTypes");
                var results = allUserTypesMethodDefinition.Invoke(userType, new object[] { });

                // Converting to a sequence of plain objects lets names be read without referencing
                // either Umbraco type.
                allUserTypes = results.TryConvertTo<IEnumerable<object>>().Result.ToList();
            }
            else
            {
                var umbracoUserService = GetUmbracoUserService();
                var method = umbracoUserService.GetType().GetMethod("GetAllUserGroups");

                var results = method.Invoke(umbracoUserService, new object[] { new int[] { } });
                allUserTypes = results.TryConvertTo<IEnumerable<object>>().Result.ToList();
            }
            return allUserTypes;
        }

        private static Type FindUserTypeFromRuntimeAssembly()
        {
            return typeof(umbraco.BusinessLogic.User).Assembly.GetTypes().Where(type => type.FullName == "umbraco.BusinessLogic.UserType").FirstOrDefault();
        }

        private static object GetUmbracoUserService()
        {
            var applicationContext = Umbraco.Core.ApplicationContext.Current;

            // Returns null when the services object has no UserService property.
            var prop = applicationContext.Services.GetType().GetProperty("UserService");

            if (prop != null)
                return prop.GetValue(Umbraco.Core.ApplicationContext.Current.Services);

            return null;
        }
    }
}
