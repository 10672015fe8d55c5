/*
 * Request for the children of one tree node, identified by node type and integer id.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Nodes
{
    [Route("/Tree/Children/{NodeType}/{NodeId}")]
    public class Children : IReturn<List<NodeItem>>
    {
        public string NodeType { get; set; }
        /// <summary>
        /// The route's id segment must bind to an int.
        /// </summary>
        public int NodeId { get; set; }
    }
}
