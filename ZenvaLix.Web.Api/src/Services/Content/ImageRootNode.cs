/*
 * Request for the image tree's root node, answered with one NodeItem.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
    [Route("/Content/Image/RootNode")]
    public class ImageRootNode : IReturn<NodeItem> { }
}
