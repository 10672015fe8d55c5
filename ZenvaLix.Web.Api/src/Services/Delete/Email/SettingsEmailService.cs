/*
 * Deletes email profiles and email types by id for authenticated settings-role users, with
 * responses not cached.
 */
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.Services.Delete.Email;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Delete.Email
{
	[IsAuthenticated]
	[NoCache]
	[IsInRole(typeof(SettingsRole))]
	public class SettingsEmailService : Service, IWebService
	{
		/// <summary>
		/// Deletes through a predicate on the id, so no entity is loaded and no pipeline runs.
		/// </summary>
		public void Delete(DeleteEmailProfile request)
		{
			EmailProfile.Delete(x => x.EmailProfileId == request.EmailProfileId);
		}

		public void Delete(DeleteEmailType request)
		{
			EmailType.Delete(x => x.EmailTypeId == request.EmailTypeId);
		}
	}
}
