using System.Web;

// Runs the App_Start installer before the application starts: it hooks the assembly resolvers and
// registers the modules.
[assembly: PreApplicationStartMethod(typeof(ZenvaLix.Web.UI.App_Start.Installer), "PreStart")]
