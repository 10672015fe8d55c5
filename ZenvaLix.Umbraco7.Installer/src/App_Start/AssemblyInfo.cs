using System.Web;

// The host's ASP.NET start runs LoadModule before the first request, so the installer's module sees every request.
[assembly: PreApplicationStartMethod(typeof(ZenvaLix.Umbraco7.Installer.App_Start.PreApplicationStartCode), "LoadModule")]
