/*
 * Returns one JSON object that describes the host system, the current user's display name and
 * culture, the languages the user may use, and the version of the first loaded assembly whose name
 * contains zenvalix. If the host information or that assembly cannot be found, the request stops
 * with a 500 instead of returning a partly filled object.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemInformation;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [RoutePrefix("Zenvalixapi/v2/system")]
    [IsAuthenticated]
    [EnsureUserCulture]
    public class SystemController : ApiController
    {
        [Route]
        [HttpGet]
        public IHttpActionResult Index()
        {
            var systemInformation = new Models.SystemInformation();

            var hostSystemInfo = ObjectFactory.Instance.Resolve<IGetHostSystemInfo>().Get();
            // A null host info ends the request before the user or languages are read.
            if (hostSystemInfo == null)
            {
                var httpResponseMessage =
                    Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
                        "Host system information could not be discovered.");
                return ResponseMessage(httpResponseMessage);
            }

            systemInformation.CMS = hostSystemInfo.Name;
            systemInformation.CMSVersion = hostSystemInfo.Version.ToString();

            var userService = ObjectFactory.Instance.Resolve<IUserService>();
            var user = userService.GetCurrentUser();
            // A null or empty first name falls back to the user name.
            systemInformation.CurrentUserFirstname = !string.IsNullOrEmpty(user.FirstName)
                ? user.FirstName
                : user.UserName;

            var currentCulture = userService.GetCurrentUserCulture().ToString();
            systemInformation.CurrentCultureCode = currentCulture;

            var languageService = ObjectFactory.Instance.Resolve<ILanguageService>();
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // Lists only the languages the security service grants permission for, sorted by
            // language name.
            languageService.GetAllLanguages()
                .Where(x => securityService.HasLanguagePermission(x.CultureCode))
                .OrderBy(x => x.LanguageName)
                .ForEach(x => systemInformation.Languages.Add(new Models.SystemInformation.Language
                {
                    Name = x.LanguageName,
                    CultureCode = x.CultureCode
                }));

            // Takes the first loaded assembly whose full name contains "zenvalix" in any case;
            // which one matches depends on load order, and its version is reported.
            var zenvalixApplicationAssembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(x => x.FullName.ToLower().Contains("zenvalix"));
            if (zenvalixApplicationAssembly == null)
            {
                var httpResponseMessage =
                    Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
                        "Zenvalix version could not be discovered. Make sure that Zenvalix is correctly deployed.");
                return ResponseMessage(httpResponseMessage);
            }

            // Reports the assembly version from the assembly name, not a file or product version.
            var zenvalixVersion = zenvalixApplicationAssembly.GetName().Version.ToString();
            systemInformation.ZenvalixVersion = zenvalixVersion;

            return Json(systemInformation);
        }
    }
}
