/*
 * Builds a JSON summary of the running system for the signed-in user. It holds the host system
 * name and version, the user's first name and culture code, each language the language service
 * lists, and the version of a loaded assembly. If the host system information or that assembly
 * cannot be found, the method returns a 500 error message instead of partial data.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemInformation;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/system")]
    [IsAuthenticated]
    public class ZenvalixSystemController : ApiController
    {
        [Route("information")]
        public IHttpActionResult GetSystemInformation()
        {
            // The model is filled step by step and serialized only at the end, so an early 500
            // return discards everything set before it.
            Models.SystemInformation systemInformation = new Models.SystemInformation();
            
            var hostSystemInfo = ObjectFactory.Instance.Resolve<IGetHostSystemInfo>().Get();
            
            if (hostSystemInfo == null)
            {
                return new ResponseMessageResult(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, "Host system information could not be discovered."));
            }
            
            systemInformation.CMS = hostSystemInfo.Name;
            systemInformation.CMSVersion = hostSystemInfo.Version.ToString();

            var userService = ObjectFactory.Instance.Resolve<IUserService>();

            var currentUser = userService.GetCurrentUser();
            // The first name is used when it is non-empty. A null or empty first name falls back
            // to the user name.
            systemInformation.CurrentUserFirstname = !string.IsNullOrEmpty(currentUser.FirstName) ? currentUser.FirstName : currentUser.UserName;
            var currentCultureCode = userService.GetCurrentUserCulture().ToString();
            systemInformation.CurrentCultureCode = currentCultureCode;

            // Add is called on Languages directly, so a new SystemInformation has to start with a
            // non-null list.
            ObjectFactory.Instance.Resolve<ILanguageService>().GetAllLanguages().ForEach(x =>
            {
                systemInformation.Languages.Add(new Models.SystemInformation.Language
                {
                    Name = x.LanguageName,
                    CultureCode = x.CultureCode
                });
            });

            // The first loaded assembly whose full name contains "zenvalix", in any case, supplies
            // the version. Load order decides which one that is if several match.
            var zenvalixAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.ToLower().Contains("zenvalix"));
            
            if (zenvalixAssembly == null)
            {
                return new ResponseMessageResult(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, "Zenvalix version could not be discovered. Make sure that Zenvalix is correctly deployed."));
            }
            
            string zenvalixVersion = zenvalixAssembly.GetName().Version.ToString();
            systemInformation.ZenvalixVersion = zenvalixVersion;

            return Json(systemInformation);
        }
    }
}
