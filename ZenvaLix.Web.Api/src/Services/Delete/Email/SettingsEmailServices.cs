/*
 * Route DTOs for deleting an email profile or an email type, each taking its int id from the URL
 * path.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.Api.Services.Delete.Email
{
	[Route("/Settings/Email/Profile/{EmailProfileId}/delete")]
	public class DeleteEmailProfile : IReturnVoid
	{
		public int EmailProfileId { get; set; }
	}

	[Route("/Settings/Email/Type/{EmailTypeId}/delete")]
	public class DeleteEmailType : IReturnVoid
	{
		public int EmailTypeId { get; set; }
	}
}
