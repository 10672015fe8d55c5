/*
 * Returns every string in the Admin global resources for the current user's culture as a key/value
 * dictionary, so the client can look up translated text by resource name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Api.Web.Services
{
    [Route("/Localization/TranslatedStrings")]
    public class Language : IReturn<Dictionary<string,string>>
    {
    }

    public class LocalizationService : Service, IPelbeRenService
    {
        public Dictionary<string,string> Get(Language request)
        {
            var userService = ObjectFactory.Instance.Resolve<IUserService>();

            var translatedStrings = new Dictionary<string, string>();

            var resourceManager = new ResourceManager("Resources.Admin", Assembly.Load("App_GlobalResources"));
            // The two true flags let .NET load the set if it isn't cached yet and fall back to the
            // nearest parent culture, for example from fr-CA to fr, when no set exists for the
            // exact culture.
            var resourceSet = resourceManager.GetResourceSet(userService.GetCurrentUserCulture(), true, true);

            var enumerator = resourceSet.GetEnumerator();

            while (enumerator.MoveNext())
            {
                translatedStrings.Add(enumerator.Key.ToString(),enumerator.Value.ToString());
            }

            return translatedStrings;
        }
    }
}
