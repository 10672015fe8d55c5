namespace Resources
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class Tabs
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Tabs()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Resources.Tabs", System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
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

        internal static string Access
        {
            get { return ResourceManager.GetString("Access", resourceCulture); }
        }

        internal static string Ad
        {
            get { return ResourceManager.GetString("Ad", resourceCulture); }
        }

        internal static string Audit
        {
            get { return ResourceManager.GetString("Audit", resourceCulture); }
        }

        internal static string Availability
        {
            get { return ResourceManager.GetString("Availability", resourceCulture); }
        }

        internal static string Catalogs
        {
            get { return ResourceManager.GetString("Catalogs", resourceCulture); }
        }

        internal static string Common
        {
            get { return ResourceManager.GetString("Common", resourceCulture); }
        }

        internal static string Content
        {
            get { return ResourceManager.GetString("Content", resourceCulture); }
        }

        internal static string Discounts
        {
            get { return ResourceManager.GetString("Discounts", resourceCulture); }
        }

        internal static string Media
        {
            get { return ResourceManager.GetString("Media", resourceCulture); }
        }

        internal static string Overview
        {
            get { return ResourceManager.GetString("Overview", resourceCulture); }
        }

        internal static string Parameters
        {
            get { return ResourceManager.GetString("Parameters", resourceCulture); }
        }

        internal static string PendingReviews
        {
            get { return ResourceManager.GetString("PendingReviews", resourceCulture); }
        }

        internal static string Pricing
        {
            get { return ResourceManager.GetString("Pricing", resourceCulture); }
        }

        internal static string Products
        {
            get { return ResourceManager.GetString("Products", resourceCulture); }
        }

        internal static string ProductTop10
        {
            get { return ResourceManager.GetString("ProductTop10", resourceCulture); }
        }

        internal static string Relations
        {
            get { return ResourceManager.GetString("Relations", resourceCulture); }
        }

        internal static string Reviews
        {
            get { return ResourceManager.GetString("Reviews", resourceCulture); }
        }

        internal static string SalesTotals
        {
            get { return ResourceManager.GetString("SalesTotals", resourceCulture); }
        }

        internal static string Variants
        {
            get { return ResourceManager.GetString("Variants", resourceCulture); }
        }
    }
}
