using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace ZenvaLix.Web.UI.App_GlobalResources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Tabs
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Tabs()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ZenvaLix.Web.UI.App_GlobalResources.Tabs", typeof(Tabs).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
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

        internal static string DynamicFields
        {
            get { return ResourceManager.GetString("DynamicFields", resourceCulture); }
        }

        internal static string Error
        {
            get { return ResourceManager.GetString("Error", resourceCulture); }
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

        internal static string Payments
        {
            get { return ResourceManager.GetString("Payments", resourceCulture); }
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

        internal static string Search
        {
            get { return ResourceManager.GetString("Search", resourceCulture); }
        }

        internal static string Shipping
        {
            get { return ResourceManager.GetString("Shipping", resourceCulture); }
        }

        internal static string Variants
        {
            get { return ResourceManager.GetString("Variants", resourceCulture); }
        }
    }
}
