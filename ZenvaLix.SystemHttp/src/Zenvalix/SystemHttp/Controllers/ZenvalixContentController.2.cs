/*
 * Serves a content tree to authenticated clients. It returns the root node or a node's children
 * for a service type chosen by name, an image URL by node id, and node items for a comma-separated
 * list of preselected values. Services are resolved from ObjectFactory on every request. Tree
 * results are serialized with StringEnumConverter, so enum values go out as their names rather
 * than numbers.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;
    using ZenvaLix.Content;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.SystemHttp.Attributes;
    using ZenvaLix.Tree;
    using ZenvaLix.Web;
    using ZenvaLix.Web.Models;

    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/Content")]
    public class ZenvalixContentController : ApiController
    {
        /// <summary>
        /// There is no verb attribute, so Web API maps this to GET from the method name. The
        /// serviceType segment chooses which tree node service supplies the root.
        /// </summary>
        [Route("{serviceType}/RootNode")]
        public IHttpActionResult Get(string serviceType)
        {
            NodeItem root = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService(serviceType).RootItem();
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());
            return Json(root, settings);
        }

        /// <summary>
        /// Returns the children of the node given by nodeType and nodeId, fully materialized into a
        /// list before serialization.
        /// </summary>
        [Route("{serviceType}/Children/{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string serviceType, string nodeType, string nodeId)
        {
            List<NodeItem> children = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService(serviceType).Children(nodeType, nodeId).ToList();
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());
            return Json(children, settings);
        }

        [Route("ImageUrl/{nodeId}")]
        [HttpGet]
        public IHttpActionResult GetImage(string nodeId)
        {
            // Only the image's URL is sent back, wrapped in an object with a single url property.
            var image = ObjectFactory.Instance.Resolve<IImageService>().GetImage(nodeId);
            return Ok(new { url = image.Url });
        }

        [Route("Nodes")]
        public IHttpActionResult Post(Nodes request)
        {
            var service = ObjectFactory.Instance.Resolve<ITreeNodesListProviderFactory>();

            if (request == null
                || string.IsNullOrEmpty(request.PreSelectedValues)
                || request.PreSelectedValues == "[]") 
            {
                return Ok(new List<NodeItem>());
            }

            if (request.NodeTypes == null) 
            {
                return Ok(new List<NodeItem>());
            }

            // NodeTypes is passed on as one unsplit string, while the values go as the array
            // produced by the split.
            var treeNodeContents = service.GetNodes(request.NodeTypes, request.PreSelectedValues.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));

            var nodeItems = treeNodeContents.Select(ConvertFromTreeNodeContent)
                .ToList();

            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());
            return Json(nodeItems, settings);
        }

        /// <summary>
        /// Keeps only the id, icon, node type and name of each content item found.
        /// </summary>
        private NodeItem ConvertFromTreeNodeContent(ITreeNodeContent treeNodeContent) 
        {
            return new NodeItem
            {
                Id = treeNodeContent.ItemId,
                Icon = treeNodeContent.Icon,
                NodeType = treeNodeContent.NodeType,
                Name = treeNodeContent.Name
            };
        }

        /// <summary>
        /// The request body for Post: PreSelectedValues is a comma-separated string, and NodeTypes
        /// is forwarded to GetNodes unchanged.
        /// </summary>
        public class Nodes {
            public string PreSelectedValues { get; set; }

            public string NodeTypes { get; set; }
        }
    }
}
