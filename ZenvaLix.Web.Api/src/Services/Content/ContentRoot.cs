/*
 * Request DTOs for content tree routes: one returns the root node for a service type, the other
 * the child nodes of a given node.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
    [Route("/Content/{ServiceType}/RootNode")]
    public class ContentRoot : IReturn<NodeItem>
    {
        public string ServiceType { get; set; }
    }

    [Route("/Content/{ServiceType}/Children/{NodeType}/{NodeId}")]
    public class ContentChildren : IReturn<List<NodeItem>>
    {
        public string ServiceType { get; set; }
        public string NodeType { get; set; }
        public string NodeId { get; set; }
    }
}
