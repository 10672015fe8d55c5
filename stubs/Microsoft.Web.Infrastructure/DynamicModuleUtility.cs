// Stand-in for Microsoft.Web.Infrastructure's DynamicModuleUtility: hands the module type to
// System.Web's own HttpApplication.RegisterModule, which adds it to every application instance.
using System;
using System.Web;

namespace Microsoft.Web.Infrastructure.DynamicModuleHelper
{
    public static class DynamicModuleUtility
    {
        public static void RegisterModule(Type moduleType)
        {
            HttpApplication.RegisterModule(moduleType);
        }
    }
}
