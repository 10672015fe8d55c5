/*
 * Serves the content tree picker. It returns the root node or the children of a node from a tree
 * node service chosen by the serviceType route segment, an image URL for a node, and item details
 * for preselected ids. Tree results are serialized with StringEnumConverter, so enums go out as
 * names rather than numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Tree;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("Zenvalixapi/Content")]
    [IsAuthenticated]
    public class ZenvalixContentController : ApiController
    {
        [Route("{serviceType}/RootNode")]
        public IHttpActionResult Get(string serviceType)
        {
            var treeNodeServiceProvider = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>();
            // The service type comes straight from the URL, which lets this one controller serve
            // every tree the provider knows.
            var treeNodeService = treeNodeServiceProvider.GetTreeNodeService(serviceType);

            var rootNode = treeNodeService.RootItem();
            return Json(rootNode, new JsonSerializerSettings { Converters = new List<JsonConverter> { new StringEnumConverter() } });
        }

        [Route("{serviceType}/Children/{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string serviceType, string nodeType, string nodeId)
        {
            var treeNodeServiceProvider = ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>();
            var treeNodeService = treeNodeServiceProvider.GetTreeNodeService(serviceType);

            // ToList runs the enumeration here, inside the action, rather than during
            // serialization.
            var children = treeNodeService.Children(nodeType, nodeId).ToList();
            return Json(children, new JsonSerializerSettings { Converters = new List<JsonConverter> { new StringEnumConverter() } });
        }

        [HttpGet]
        [Route("ImageUrl/{nodeId}")]
        public IHttpActionResult GetImage(string nodeId)
        {
            var imageService = ObjectFactory.Instance.Resolve<ZenvaLix.Content.IImageService>();
            var content = imageService.GetImage(nodeId);
            // Only the URL goes back, wrapped in an object with a url property.
            return Ok(new { url = content.Url });
        }

        [Route("Nodes")]
        public IHttpActionResult Post(Nodes request)
        {
            var treeNodesListProviderFactory = ObjectFactory.Instance.Resolve<ITreeNodesListProviderFactory>();
            // An empty list comes back when the body is missing, when it holds no selection or the
            // literal empty array "[]", and also when no node types are given.
            if (request == null || string.IsNullOrEmpty(request.PreSelectedValues) || request.PreSelectedValues == "[]")
            {
                return Ok(new List<NodeItem>());
            }

            if (request.NodeTypes == null)
            {
                return Ok(new List<NodeItem>());
            }

            // Ids are comma-separated and RemoveEmptyEntries drops blanks, so "12,,15" yields the
            // two ids "12" and "15".
            var nodes = treeNodesListProviderFactory
                .GetNodes(request.NodeTypes,
                    request.PreSelectedValues.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                .Select(ConvertFromTreeNodeContent).ToList();
            return Json(nodes,
                new JsonSerializerSettings {Converters = new List<JsonConverter> {new StringEnumConverter()}});
        }

        /// <summary>
        /// A null ItemGuid becomes Guid.Empty, so the Guid field is always present in the JSON.
        /// </summary>
        private NodeItem ConvertFromTreeNodeContent(ITreeNodeContent treeNodeContent)
        {
            return new NodeItem
            {
                Id = treeNodeContent.ItemId,
                Guid = treeNodeContent.ItemGuid ?? Guid.Empty,
                Icon = treeNodeContent.Icon,
                NodeType = treeNodeContent.NodeType,
                Name = treeNodeContent.Name
            };
        }

        public class Nodes
        {
            public string PreSelectedValues { get; set; }
            public string NodeTypes { get; set; }
        }
    }
}
