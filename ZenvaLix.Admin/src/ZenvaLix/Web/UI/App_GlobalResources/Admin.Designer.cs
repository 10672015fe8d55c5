namespace Resources
{
    /// <summary>
    /// The strings of the site's App_GlobalResources/Admin.resx that the code reads by name.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class Admin
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Admin()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("Resources.Admin", System.Reflection.Assembly.Load("App_GlobalResources"));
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

        internal static string add_relations_from_product_to_other_products_message
        {
            get { return ResourceManager.GetString("add_relations_from_product_to_other_products_message", resourceCulture); }
        }

        internal static string delete_product_error_message
        {
            get { return ResourceManager.GetString("delete_product_error_message", resourceCulture); }
        }

        internal static string edit_product_error_message
        {
            get { return ResourceManager.GetString("edit_product_error_message", resourceCulture); }
        }
    }
}
