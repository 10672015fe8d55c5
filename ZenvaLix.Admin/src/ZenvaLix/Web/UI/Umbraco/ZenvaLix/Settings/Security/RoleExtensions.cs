/*
 * Gives a role a display name: the "RoleName" global resource keyed by the role's runtime type
 * name, or the role's own Name when that resource is absent or empty.
 */
using System.Web;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Security
{
    public static class RoleExtensions
    {
        public static string GetGlobalizedName(this Role role)
        {
            string name = GetName(role);

            if (string.IsNullOrEmpty(name))
                return role.Name;
            return name;

        }
        
        private static string GetName(Role role)
        {
            var resourceObject = HttpContext.GetGlobalResourceObject("RoleName", role.GetType().Name);

            // A resource string containing "#ResourceNotFound#" counts as missing, the same as
            // null.
            if (resourceObject == null || resourceObject.ToString().Contains("#ResourceNotFound#"))
                return null;
            return resourceObject.ToString();
        }
    }
}
