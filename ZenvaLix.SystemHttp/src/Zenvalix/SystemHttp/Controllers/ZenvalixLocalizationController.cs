using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Web.Http;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Security;

namespace ZenvaLix.SystemHttp.Controllers
{
	[IsAuthenticated]
	[RoutePrefix("Zenvalixapi/Localization")]
	public class ZenvalixLocalizationController : ApiController
	{
		[Route("TranslatedStrings")]
		public IHttpActionResult Post(Language language)
		{
			// The user service supplies the culture whose strings are returned.
			var user = ObjectFactory.Instance.Resolve<IUserService>();

			var translations = new Dictionary<string, string>();

            // The resource files are not always loaded when relying on the Thread object, so the satellite assembly
            // is loaded the same way the .NET Framework loads it internally:
            // https://referencesource.microsoft.com/#System.Web/UI/Page.cs,6942
            // https://referencesource.microsoft.com/#mscorlib/system/resources/resourcemanager.cs,1077
            var myResourceManager = new ResourceManager(string.Format("Resources.{0}", language.RessourceName), Assembly.Load("App_GlobalResources"));
         
			// The two true flags create the resource set if it is not loaded yet and fall back to
			// parent cultures, so a missing specific culture still returns neutral strings.
			var entry = myResourceManager.GetResourceSet(user.GetCurrentUserCulture(),true,true).GetEnumerator();

			while (entry.MoveNext())
			{
				// Add throws on a duplicate key; the keys come from one resource set.
				translations.Add(entry.Key.ToString(), entry.Value.ToString());
			}

			return Ok(translations);
		}

		public class Language
		{
			public string RessourceName { get; set; }
		}
	}
}
