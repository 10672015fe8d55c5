/*
 * Registers the Installer type as an HTTP module at runtime through DynamicModuleUtility, so no
 * web.config module entry is needed.
 */
namespace ZenvaLix.Umbraco7.Installer.App_Start
{ 
    public class PreApplicationStartCode 
    {
        public static void LoadModule()
        {
            Microsoft.Web.Infrastructure.DynamicModuleHelper.DynamicModuleUtility.RegisterModule(typeof(Installer));
        }
    }
}
