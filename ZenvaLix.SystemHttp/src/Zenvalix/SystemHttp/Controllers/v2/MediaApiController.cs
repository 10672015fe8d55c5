/*
 * Serves media browsing endpoints that return JSON. The root request asks the image tree service
 * for its root item and then lists that item's children. A child listing comes from the tree node
 * service, and every entry whose type is not a folder type gets its Url from the image service.
 * Single and batch lookups load content through the image service and map it to NodeItem. Each
 * response writes enums by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using ZenvaLix.Infrastructure;
using ZenvaLix.Content;
using ZenvaLix.Web;
using ZenvaLix.Extensions;
using ZenvaLix.Web.Models;
using Newtonsoft.Json;
using ZenvaLix.SystemHttp.Attributes;
using Newtonsoft.Json.Converters;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated, EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/media")]
    public class MediaApiController : ApiController
    {
        /// <summary>
        /// AddUrlToImageNodes lowercases each node type before checking this list, so "Folder" also
        /// counts as a folder and is skipped.
        /// </summary>
        public static readonly string[] FolderNodeTypes = { "folder", "album", "medialibrary", "medialibraryfolder" };

        public IImageService ImageService
        {
            // A new resolve runs on every access, including once per item in loops.
            get { return ObjectFactory.Instance.Resolve<IImageService>(); }
        }

        [Route("root")]
        public IHttpActionResult Get()
        {
            var serviceType = Constants.ImagePicker.Image;

            var rootItem = GetTreeNodeService(serviceType).RootItem();

            // The response holds the root's children, not the root item itself.
            return Get(rootItem.NodeType, rootItem.Id);
        }

        [Route("{nodeId}")]
        public IHttpActionResult Get(string nodeId)
        {
            var node = ImageService.GetImage(nodeId);
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());

            var nodeItem = CreateNodeItem(node);
            return Json(nodeItem, settings);
        }

        [Route("")]
        [HttpPost]
        public IHttpActionResult GetMany(
            [FromBody] List<string> mediaGuids)
        {
            var nodeItems = new List<NodeItem>();
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());

            // Output keeps input order, and a repeated guid gives a repeated entry.
            foreach (var item in mediaGuids)
            {
                var node = ImageService.GetImage(item.ToString());
                nodeItems.Add(CreateNodeItem(node));
            }

            return Json(nodeItems, settings);
        }

        [Route("{nodeType}/{nodeId}")]
        public IHttpActionResult Get(string nodeType, string nodeId)
        {
            var serviceType = Constants.ImagePicker.Image;

            var items = GetTreeNodeService(serviceType)
                .Children(nodeType, nodeId)
                .ToList();

            AddUrlToImageNodes(items);

            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());

            return Json(items, settings);
        }

        private ITreeNodeService GetTreeNodeService(string serviceType)
        {
            return ObjectFactory.Instance.Resolve<ITreeNodeServiceProvider>().GetTreeNodeService(serviceType);
        }

        private NodeItem CreateNodeItem(Content.Content node)
        {
            return new NodeItem
            {
                Guid = node.Id.ToGuidOrEmpty(),
                Id = node.Id,
                Name = node.Name,
                Icon = node.Icon,
                Url = node.Url,
                NodeType = node.NodeType
            };
        }

        private void AddUrlToImageNodes(IEnumerable<NodeItem> nodeItems)
        {
            // For example, a child of type "Image" is not in the list, so its Url is replaced,
            // while "Album" keeps the tree service's Url.
            foreach (var item in nodeItems.Where(x => !FolderNodeTypes.Contains(x.NodeType.ToLower())))
            {
                item.Url = ImageService.GetImage(item.Id).Url;
            }
        }
    }
}
