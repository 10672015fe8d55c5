// Stand-in for the calls of Umbraco 8's back office that the ZenvaLix integration rests on (its AuthenticationController
// and LanguageController under umbraco/backoffice/UmbracoApi; a CMS host, not rebuilt), answered by one handler:
// POST Authentication/PostLogin (username, password) signs a back-office user in; POST Language/SaveLanguage (culture)
// adds a language or saves it again; POST Language/DeleteLanguage?id=N deletes one. The language calls want a signed-in
// back-office user and go through the host's localization service, which raises its events.
using System.Linq;
using System.Web;
using System.Web.Security;
using Umbraco.Core.Composing;
using Umbraco.Core.Models;
using Umbraco.Web.Security;

namespace Umbraco.Web.Editors
{
    public class BackOfficeHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            var http = new HttpContextWrapper(context);
            var request = context.Request;
            var response = context.Response;
            var action = request.Path.Substring(request.Path.LastIndexOf('/') + 1);
            if (action == "PostLogin")
            {
                var userName = request.Form["username"];
                if (!Membership.Providers["UsersMembershipProvider"].ValidateUser(userName, request.Form["password"]))
                {
                    response.StatusCode = 400;
                    return;
                }
                AuthenticationExtensions.SignIn(http.Response, userName);
                WriteJson(response, "{\"username\":" + Quote(userName) + "}");
                return;
            }
            if (http.GetCurrentIdentity(true) == null)
            {
                response.StatusCode = 401;
                return;
            }
            var localizationService = Current.Services.LocalizationService;
            if (action == "SaveLanguage")
            {
                var language = localizationService.GetLanguageByIsoCode(request.Form["culture"]) ?? new Language(request.Form["culture"]);
                localizationService.Save(language);
                WriteJson(response, "{\"id\":" + language.Id + ",\"culture\":" + Quote(language.IsoCode) + ",\"name\":" + Quote(language.CultureName) + "}");
                return;
            }
            if (action == "DeleteLanguage")
            {
                var language = localizationService.GetAllLanguages().FirstOrDefault(x => x.Id.ToString() == request.QueryString["id"]);
                if (language == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                localizationService.Delete(language);
                return;
            }
            response.StatusCode = 404;
        }

        private static string Quote(string text)
        {
            return "\"" + HttpUtility.JavaScriptStringEncode(text) + "\"";
        }

        private static void WriteJson(HttpResponse response, string json)
        {
            response.ContentType = "application/json";
            response.Write(json);
        }
    }
}
