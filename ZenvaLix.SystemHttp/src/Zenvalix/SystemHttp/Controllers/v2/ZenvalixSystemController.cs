/*
 * Reports environment details for the current user's session: the host system name and version,
 * the user's display name and culture, the languages the user has permission for, and the
 * product's assembly version. Index stops with a 500 error response when host information or the
 * product assembly cannot be found. ClearCache empties the resolved cache provider on a plain GET.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using System.Net;
using System.Net.Http;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/system")]
    public class ZenvalixSystemController : ApiController
    {
        [Route("")]
        [HttpGet]
        public IHttpActionResult Index()
        {
            var systemInformation = new Models.SystemInformation();

            // Get host information
            var serverInfo = ObjectFactory.Instance.Resolve<SystemInformation.IGetHostSystemInfo>().Get();

            // Returns an error response instead of throwing, so the client gets a 500 with a
            // readable message.
            if (serverInfo == null)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, "Host system information could not be discovered."));
            }

            // Add information to system information
            systemInformation.CMS = serverInfo.Name;
            systemInformation.CMSVersion = serverInfo.Version.ToString();

            var userService = ObjectFactory.Instance.Resolve<IUserService>();
            var user = userService.GetCurrentUser();
            // Falls back to the user name when the first name is null or empty.
            systemInformation.CurrentUserFirstname = !string.IsNullOrEmpty(user.FirstName) ? user.FirstName : user.UserName;

            var culture = userService.GetCurrentUserCulture().ToString();
            systemInformation.CurrentCultureCode = culture;

            var loadLanguagesQuery = ObjectFactory.Instance.Resolve<ILanguageService>();
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // Only languages the security service grants permission for are listed, sorted by
            // language name.
            loadLanguagesQuery.GetAllLanguages()
                .Where(x => securityService.HasLanguagePermission(x.CultureCode))
                .OrderBy(x => x.LanguageName)
                .ForEach(x => systemInformation.Languages.Add(new Models.SystemInformation.Language { Name = x.LanguageName, CultureCode = x.CultureCode }));

            // Takes the first loaded assembly whose full name contains "zenvalix", compared
            // case-insensitively; which one matches depends on load order.
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.ToLower().Contains("zenvalix"));

            // Without a matching assembly the version cannot be read, so the request fails with a
            // 500 instead of returning partial information.
            if (assembly == null)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, "Zenvalix version could not be discovered. Make sure that Zenvalix is correctly deployed."));
            }

            systemInformation.ZenvalixVersion = assembly.GetName().Version.ToString();

            return Json(systemInformation);
        }

        [Route("cache/clear")]
        [HttpGet]
        public IHttpActionResult ClearCache()
        {
            // Exposed as a GET, so any authenticated request to this route clears the cache.
            ObjectFactory.Instance.Resolve<ICacheProvider>().ClearCache();
            
            return Ok();            
        }
    }
}
