/*
 * Returns every string of one named resource set, translated into the current user's culture, as a
 * key-to-text dictionary. Only authenticated callers can use it, and caching is disabled.
 */
using System.Collections.Generic;
using System.Reflection;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using System.Resources;

using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Security;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Content
{
	[Route("/Localization/TranslatedStrings")]
	public class Language : IReturn<Dictionary<string, string>>
	{
		public string RessourceName { get; set; }
	}

	[NoCache]
	[IsAuthenticated]
	public class LocalizationService : Service, IWebService
	{
		private readonly IUserService _userService;

		public LocalizationService(IUserService userService)
		{
			_userService = userService;
		}

		/// <summary>
		/// Loads the base name Resources.{RessourceName} from the App_GlobalResources assembly, so
		/// RessourceName "Orders" gives Resources.Orders. The set is created if it is not loaded
		/// yet and falls back to parent cultures, then each key and value is copied as text.
		/// </summary>
		public Dictionary<string, string> Post(Language request)
		{
			var modelResult = new Dictionary<string, string>();

			var manager = new ResourceManager(string.Format("Resources.{0}", request.RessourceName), Assembly.Load("App_GlobalResources"));

			var resourceSet = manager.GetResourceSet(_userService.GetCurrentUserCulture(), true, true);

			var enumerator = resourceSet.GetEnumerator();

			while (enumerator.MoveNext())
			{
				modelResult.Add(enumerator.Key.ToString(), enumerator.Value.ToString());
			}

			return modelResult;
		}
	}
}
