/*
 * Returns every string of a named resource set, for the current user's culture, as a key/value
 * dictionary.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using global::System.Resources;
    using global::System.Web.Http;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.SystemHttp.Attributes;
    using global::ZenvaLix.Security;

    [RoutePrefix("zenvalixapi/Localization")]
    [IsAuthenticated]
    public class ZenvalixLocalizationController : ApiController
    {
        [System.Web.Http.Route("TranslatedStrings")]
        public IHttpActionResult Post(Language language)
        {
            var userService = ObjectFactory.Instance.Resolve<IUserService>();

            var translatedValues = new Dictionary<string, string>();
            // The base name is "Resources." followed by the posted RessourceName, looked up in the
            // App_GlobalResources assembly.
            var resourceManager = new ResourceManager(string.Format("Resources.{0}", language.RessourceName), Assembly.Load("App_GlobalResources"));
            // Passing true for tryParents lets the lookup fall back to parent cultures when the
            // user's exact culture has no resources.
            IDictionaryEnumerator enumerator = resourceManager.GetResourceSet(userService.GetCurrentUserCulture(), true, true).GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Keys and values are converted to strings, and Add throws on a repeated key.
                translatedValues.Add(enumerator.Key.ToString(), enumerator.Value.ToString());
            }

            return Ok(translatedValues);
        }

        public class Language
        {
            public string RessourceName { get; set; }
        }
    }
}
