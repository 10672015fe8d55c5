namespace Resources
{
    /// <summary>
    /// The strings of the site's App_GlobalResources/RoleName.resx that the code reads by name.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class RoleName
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal RoleName()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("Resources.RoleName", System.Reflection.Assembly.Load("App_GlobalResources"));
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string LanguageRoleRoot
        {
            get { return ResourceManager.GetString("LanguageRoleRoot", resourceCulture); }
        }

        internal static string PriceGroupRoleRoot
        {
            get { return ResourceManager.GetString("PriceGroupRoleRoot", resourceCulture); }
        }

        internal static string SettingsRole
        {
            get { return ResourceManager.GetString("SettingsRole", resourceCulture); }
        }
    }
}
