/*
 * Request for the image children of one node, picked by type and id taken from the route.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Content
{
    [Route("/Content/Image/Children/{NodeType}/{NodeId}")]
    public class ImageChildren : IReturn<List<NodeItem>>
    {
        public string NodeType { get; set; }
        /// <summary>
        /// This id stays a string, unlike the integer id in the tree's own children request.
        /// </summary>
        public string NodeId { get; set; }
    }
}
