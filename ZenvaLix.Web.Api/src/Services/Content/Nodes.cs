/*
 * Request for /Content/Nodes: PreSelectedValues is a comma-separated id list and NodeTypes names
 * the node types. ContentService answers it with node items.
 */
using System.Collections.Generic;

using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;

using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
	[Route("/Content/Nodes")]
	public class Nodes:IReturn<IList<NodeItem>>
	{
		public string PreSelectedValues { get; set; }
		public string NodeTypes { get; set; }
	}
}
