/*
 * Request for the content tree's root node, answered with one NodeItem.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
    [Route("/Content/Content/RootNode")]
    public class ContentRootNode : IReturn<NodeItem> { }
}
