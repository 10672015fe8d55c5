/*
 * Request DTO routed at /Content/ImageUrl/{NodeId}. ServiceStack binds NodeId from the path, the
 * request declares a string response, and ContentType is read from the rest of the request.
 */
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Content
{
	[Route("/Content/ImageUrl/{NodeId}")]
	public class ImageUrl : IReturn<string>
	{
		public string ContentType { get; set; }

		public string NodeId { get; set; }
	}
}
