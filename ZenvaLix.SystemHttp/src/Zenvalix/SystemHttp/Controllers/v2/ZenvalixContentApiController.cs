/*
 * Serves the content tree as JSON. Each action either pulls nodes from the "Content" tree node
 * service or items from the content service, builds NodeItem objects, and serializes them with
 * enums written as strings. The root route looks up the root item and hands it to the children
 * route, so it returns the root's children, not the root. Both services are resolved through the
 * object factory on every use rather than kept in fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ZenvaLix.Content;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Infrastructure;
using ZenvaLix.Extensions;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/content")]
    public class ZenvalixContentApiController : ApiController
    {
        /// <summary>
        /// Resolved on each access, so the loops below resolve it once per item.
        /// </summary>
        public IContentService ContentService => ObjectFactory.Instance.Resolve<IContentService>();

        [Route("root")]
        public IHttpActionResult Get()
        {
            var nodeItem = GetTreeNodeService().RootItem();
            // Reuses the children action with the root's type and Id.
            return Get(nodeItem.NodeType, nodeItem.Id);
        }

        [Route("")]
        [HttpPost]
        public IHttpActionResult GetMany([FromBody]List<string> contentGuids)
        {
            var treeNodeItems = new List<NodeItem>();
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.Converters.Add(new StringEnumConverter());

            // Each GUID costs one content lookup plus one children query.
            foreach (var contentGuid in contentGuids)
            {
                var content = ContentService.GetContent(contentGuid.ToString());
                treeNodeItems.Add(new NodeItem
                {
                    Id = content.Id,
                    Guid = contentGuid.ToGuidOrEmpty(),
                    Url = content.Url,
                    Name = content.Name,
                    Icon = content.Icon,
                    HasChildren = GetTreeNodeService().Children("", content.Id).Any()
                });
            }

            return Json(treeNodeItems, serializerSettings);
        }

        [Route("{nodeId}")]
        public IHttpActionResult Get(string nodeId)
        {
            var content = ContentService.GetContent(nodeId);
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.Converters.Add(new StringEnumConverter());
            // Backend Tree might call on a System nodes that is not part of the content repository
            var treeNodeItem = new NodeItem
            {
                Id = content.Id,
                Guid = content.Id.ToGuidOrEmpty(),
                Name = content.Name,
                Url = null,
                Icon = content.Icon
            };
            return Json(treeNodeItem, serializerSettings);
        }


        [Route("{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string nodeType, string nodeId)
        {
            var treeNodeItems = GetTreeNodeService().Children(nodeType, nodeId).ToList();
            foreach (var node in treeNodeItems)
            {
                // Url is always overwritten from the content service, one lookup per child.
                node.Url = ContentService.GetContent(node.Id).Url;
                // A Guid the tree service already set is kept, and only an empty one is replaced
                // by parsing the node Id.
                node.Guid = node.Guid == Guid.Empty ? node.Id.ToGuidOrEmpty() : node.Guid;
            }
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.Converters.Add(new StringEnumConverter());
            return Json(treeNodeItems, serializerSettings);
        }

        private ITreeNodeService GetTreeNodeService()
        {
            // Asks the resolved provider for the tree registered as "Content".
            return ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService("Content");
        }

    }
}
