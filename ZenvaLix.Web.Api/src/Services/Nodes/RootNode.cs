/*
 * Request for the tree's root node, answered with one NodeItem.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Nodes
{
    [Route("/Tree/RootNode")]
    public class RootNode : IReturn<NodeItem> { }
}
